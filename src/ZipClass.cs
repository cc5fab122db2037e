using ICSharpCode.SharpZipLib.Zip;

/// <summary>Unpacks a zip archive into a folder (SharpZipLib).</summary>
public class ZipClass
{
	public void UnZip(string zipFile, string targetDirectory)
	{
		new FastZip().ExtractZip(zipFile, targetDirectory, null);
	}
}
