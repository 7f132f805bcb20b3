using System.IO;
using System.Text;
using System.IO.Compression;

namespace RepoFileClient
{
  public static class ArchiveHelper
  {
    /// <summary>
    /// Compress a string using the internal GZipStream.
    /// It first converts the string to a UTF-8 byte array
    /// </summary>
    public static byte[] Zip(string str)
    {
      var bytes = Encoding.UTF8.GetBytes(str);
      using (var msi = new MemoryStream())
      {
        using (var gs = new GZipStream(msi, CompressionMode.Compress))
        {
          gs.Write(bytes, 0, bytes.Length);
        }
        // ToArray is read only after the GZipStream is disposed, because disposing writes the
        // final gzip block and trailer; reading earlier yields a truncated archive.
        return msi.ToArray();
      }
    }
    
    /// <summary>
    /// UnZip a previously zipped byte array using the internal GZipStream
    /// </summary>
    public static string Unzip(byte[] bytes)
    {
      using (var msi = new MemoryStream(bytes))
      using (var gs = new GZipStream(msi, CompressionMode.Decompress))
      using (StreamReader reader = new StreamReader(gs))
      {
        // StreamReader defaults to UTF-8 with BOM detection, matching the UTF-8 bytes Zip writes.
        return reader.ReadToEnd();
      }
    }
  }
}
