public class TimeTools
{
	/// <summary>Seconds as whole minutes, rounded to the nearest minute (89 gives 1, 90 gives 2).</summary>
	public static int SecondsToMinutesApproximate(int seconds)
	{
		return (seconds + 30) / 60;
	}
}
