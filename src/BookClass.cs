namespace Ixrora
{
	/// <summary>State of the book download.</summary>
	public class BookClass
	{
		/// <summary>True while a book archive is being downloaded and unpacked.</summary>
		public static bool entdownbook = false;
	}
}
