using System;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;

namespace RepoFileClient
{
  public class Config
  {
    private static string currentEXEDir = "";

    /// <summary>
    /// Восстановить параметры конфигурациию.
    /// </summary>
    /// <param name="sFileName">Путь к файлу конфигурации</param>
    public static ParametersStruct GetConfigFromFile(string sFileName)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(ParametersStruct));
      ParametersStruct paramStruct = new ParametersStruct();

      string sFullPath = GetFullFilePath(sFileName);

      try
      {
        // A missing or unreadable file, or bad XML, leaves the default ParametersStruct, so
        // callers cannot tell a failed load from a fresh config.
        using (FileStream fileStream = File.Open(sFullPath, FileMode.Open, FileAccess.Read, FileShare.Write))
        {
          paramStruct = (ParametersStruct)serializer.Deserialize(fileStream);
        }
      }
      catch
      { }

      return paramStruct;

    }

    /// <summary>
    /// Сохранить параметры конфигурации в файл
    /// </summary>
    /// <param name="paramStruct">Сохраняемая структура</param>
    /// <param name="sFileName">Путь к файлу конфигурации</param>
    public static bool SaveConfig(ParametersStruct paramStruct, String sFileName)
    {
      try 
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ParametersStruct));
        // FileMode.Create truncates an existing file; a failure mid-write can leave it partial and
        // returns false.
        using (FileStream fileStream = File.Open(GetFullFilePath(sFileName), FileMode.Create, FileAccess.Write, FileShare.Read))
        {
          serializer.Serialize(fileStream, paramStruct);
        }

        return true;
      }
      catch
      {
        return false;
      }
    }


    /// <summary>
    /// Получить полный путь с указателем диска, добавляя путь к EXE в случае неполного пути.
    /// </summary>
    public static String GetFullDirectoryPath(String inputPath)
    {
      // A path is absolute only if it contains ":\" or starts with "\\"; anything else, including
      // "..\x", is appended to the EXE directory.
      if ((!inputPath.Contains(":\\")) && (!inputPath.StartsWith("\\\\")))
      {
        if (String.IsNullOrEmpty(currentEXEDir))
        {
          currentEXEDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
          // Keeps the trailing backslash, e.g. "C:\App\client.exe" becomes "C:\App\", so inputs
          // are joined without a separator.
          currentEXEDir = currentEXEDir.Substring(0, currentEXEDir.LastIndexOf('\\') + 1);
        }
        inputPath = currentEXEDir + inputPath;
      }

      // Directory results always end with a backslash, e.g. "logs" becomes "C:\App\logs\".
      if (!inputPath.EndsWith("\\"))
        inputPath = inputPath + '\\';

      return inputPath;
    }


    /// <summary>
    /// Получить полный путь с указателем диска, добавляя путь к EXE в случае неполного пути.
    /// </summary>
    public static String GetFullFilePath(String inputPath)
    {
      if ((!inputPath.Contains(":\\")) && (!inputPath.StartsWith("\\\\")))
      {
        if (String.IsNullOrEmpty(currentEXEDir))
        {
          // The EXE directory is computed once and cached in a static shared by both path methods.
          currentEXEDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
          currentEXEDir = currentEXEDir.Substring(0, currentEXEDir.LastIndexOf('\\') + 1);
        }
        inputPath = currentEXEDir + inputPath;
      }

      return inputPath;
    }

  }
}
