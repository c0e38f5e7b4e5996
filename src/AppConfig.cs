/*
 * Stores a single DriverAssembly setting as XML in a file next to the executing assembly. The file
 * is named after the assembly with .config appended. Load writes a default file on first use and
 * then deserializes it, while Save overwrites the whole file.
 */
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
  public class AppConfig
  { 
    private const string ConfigExtension = ".config";

    private AppConfig()
    {
    }

    public string DriverAssembly { get; set; }

    public static bool Exists()
    {
      var path = GetConfigFilePath();
      return File.Exists(path);
    }

    public static AppConfig Load()
    {
      var path = GetConfigFilePath();
      if (!Exists())
      {
        // Writing defaults first lets the read below always find a file, so a first run yields an
        // empty DriverAssembly.
        Save(new AppConfig
        {
          DriverAssembly = string.Empty
        });
      }
      using (var reader = new StreamReader(path))
      {
        var serializer = new XmlSerializer(typeof(AppConfig));
        return (AppConfig)serializer.Deserialize(reader);
      }
    }

    public static void Save(AppConfig config)
    {
      var path = GetConfigFilePath();
      using (var reader = new StreamWriter(path))
      {
        var deserializer = new XmlSerializer(typeof(AppConfig));
        deserializer.Serialize(reader, config);
      }
    }

    private static string GetConfigFilePath()
    {
      // CodeBase gives the assembly's location, so for \Program Files\App\App.exe the path becomes
      // \Program Files\App\App.exe.config.
      var location = Assembly.GetExecutingAssembly().GetName().CodeBase;
      var fileName = Path.GetFileName(location);
      var dir = Path.GetDirectoryName(location);
      var configFile = fileName + ConfigExtension;
      var path = Path.Combine(dir, configFile);
      return path;
    }
 }
}
