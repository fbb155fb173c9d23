using System;
using System.IO;
using System.Security;
using Microsoft.Win32;
using Xunit;

// the tests share registry keys, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelroTo.Tests
{
  /// <summary>
  /// Writes what the Equipment Hire application leaves for the library: the registry
  /// SettingsPath and a "Database Sets.xml" in that folder.
  /// </summary>
  public static class EquipmentHireSettings
  {
    public const string RegKeyName = "Software\\Zalvovia Equipment Hire";

    /// <summary>
    /// Make a settings folder holding one dataset row for each name and path pair, and record it in the registry.
    /// </summary>
    /// <param name="namesAndPaths"></param>
    /// <returns>the settings folder</returns>
    public static string Write(params string[] namesAndPaths)
    {
      string settingsFolder = Path.Combine(Path.GetTempPath(), "welroto-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(settingsFolder);

      string rows = "";
      for (int i = 0; i < namesAndPaths.Length; i += 2)
      {
        rows += "<z:row SetDescription='" + SecurityElement.Escape(namesAndPaths[i]) +
          "' ZalvoviaDb='" + SecurityElement.Escape(namesAndPaths[i + 1]) + "'/>";
      }
      File.WriteAllText(Path.Combine(settingsFolder, "Database Sets.xml"),
        "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data>" + rows + "</rs:data></xml>");

      using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey(RegKeyName))
      {
        rKey.SetValue("SettingsPath", settingsFolder);
      }

      return settingsFolder;
    }

    /// <summary>
    /// Remove the registry key and the settings folder.
    /// </summary>
    /// <param name="settingsFolder"></param>
    public static void Remove(string settingsFolder)
    {
      Registry.CurrentUser.DeleteSubKeyTree(RegKeyName, false);
      Directory.Delete(settingsFolder, true);
    }
  }
}
