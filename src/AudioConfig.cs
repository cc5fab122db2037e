using UnityEngine;

/// <summary>The app's sound effects (in Resources/Audio) and the file type of the books' sounds.</summary>
public class AudioConfig
{
	public const string layout = ".mp3";
	public const string BeganToChallengeAudioPath = "Audio/BeganToChallenge";
	public const string OpenAuioPath = "Audio/Open";
	public const string CloseAudioPath = "Audio/Close";
	public const string NewTicAuioPath = "Audio/NewTic";

	public static AudioClip Play_AudioClip(string path)
	{
		return (AudioClip)Resources.Load(path);
	}
}
