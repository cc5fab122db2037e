using System.IO;

/// <summary>Removes cached files from the device.</summary>
public class CachaFile
{
	/// <summary>Deletes the folder and everything in it.</summary>
	public static void DeleteFolder(string dir)
	{
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}
}
