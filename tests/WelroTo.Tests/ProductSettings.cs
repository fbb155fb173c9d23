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
  /// Writes what the Zalvovia products leave for the library: for Equipment Hire the registry
  /// SettingsPath and a "Database Sets.xml" in that folder, for Procurement the registry SQL settings.
  /// </summary>
  public static class ProductSettings
  {
    public const string EquipmentHireRegKeyName = "Software\\Zalvovia Equipment Hire";
    public const string ProcurementRegKeyName = "Software\\Khaya";

    /// <summary>
    /// Make a settings folder holding one dataset row for each name and path pair, and record it in the registry.
    /// </summary>
    /// <param name="namesAndPaths"></param>
    /// <returns>the settings folder</returns>
    public static string WriteEquipmentHire(params string[] namesAndPaths)
    {
      // Each call makes its own folder, so runs and tests never share a settings folder.
      string settingsFolder = Path.Combine(Path.GetTempPath(), "welroto-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(settingsFolder);

      string rows = "";
      // The arguments come in pairs of name then path; an odd count throws
      // IndexOutOfRangeException on the last name.
      for (int i = 0; i < namesAndPaths.Length; i += 2)
      {
        // Escaping keeps quotes and ampersands from breaking the single-quoted attributes, so a
        // name such as O'Brien is written as O&apos;Brien.
        rows += "<z:row SetDescription='" + SecurityElement.Escape(namesAndPaths[i]) +
          "' ZalvoviaDb='" + SecurityElement.Escape(namesAndPaths[i + 1]) + "'/>";
      }
      // This is the ADO rowset layout; SetDescription gives the dataset name and ZalvoviaDb its
      // path.
      File.WriteAllText(Path.Combine(settingsFolder, "Database Sets.xml"),
        "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data>" + rows + "</rs:data></xml>");

      using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey(EquipmentHireRegKeyName))
      {
        rKey.SetValue("SettingsPath", settingsFolder);
      }

      return settingsFolder;
    }

    /// <summary>
    /// Remove the registry key and the settings folder.
    /// </summary>
    /// <param name="settingsFolder"></param>
    public static void RemoveEquipmentHire(string settingsFolder)
    {
      // With false, a key that is already gone does not throw, so a second removal is harmless.
      Registry.CurrentUser.DeleteSubKeyTree(EquipmentHireRegKeyName, false);
      // The folder and all it holds are deleted; a missing folder throws.
      Directory.Delete(settingsFolder, true);
    }

    /// <summary>
    /// Record the Procurement SQL Server settings in the registry.
    /// </summary>
    /// <param name="server"></param>
    /// <param name="loginName"></param>
    /// <param name="password"></param>
    /// <param name="databaseName"></param>
    public static void WriteProcurement(string server, string loginName, string password, string databaseName)
    {
      using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey(ProcurementRegKeyName))
      {
        rKey.SetValue("SQLServerName", server);
        rKey.SetValue("SQLLoginName", loginName);
        rKey.SetValue("SQLPassword", password);
        rKey.SetValue("SQLDBName", databaseName);
      }
    }

    public static void RemoveProcurement()
    {
      Registry.CurrentUser.DeleteSubKeyTree(ProcurementRegKeyName, false);
    }
  }
}
