namespace CleanRam
{
	/// <summary>Frees memory between screens.</summary>
	public class ThreadCleanRam
	{
		public static void CleanRamAll()
		{
			System.GC.Collect();
		}
	}
}
