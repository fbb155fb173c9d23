/*
 * Maps each product value to where its settings and database definitions live: a registry key
 * under the current user, a fixed legacy folder, or a folder under the roaming application-data
 * directory. The lookups return an empty string when the product has no mapping or the key or
 * folder is absent, so callers should test for empty, not null. GetZalvoviaDatasetsFromRegistry
 * builds one SQL Server dataset from registry values, and only for procurement. Its connection
 * string goes into ZalvoviaDataSet.ZalvoviaPath and from there into the OleDb connection.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.IO;
using Microsoft.Win32;
using WelroTo.Models;

namespace WelroTo.Classes
{ 
  public static class ZalvoviaProductHelper
  { 
    #region Helper Methods

    /// <summary>
    /// The path is relative to HKEY_CURRENT_USER. Products without a case, such as
    /// ZalvoviaRelations, get an empty string.
    /// </summary>
    public static string GetZalvoviaProductRegKeyName(EnumZalvoviaProduct zalvoviaProduct)
    {
      string regKeyPath = "";
      switch (zalvoviaProduct)
      { 
        case EnumZalvoviaProduct.ZalvoviaProperty: 
          regKeyPath      = "Software\\Zalvovia Property Management"; 
          break;
        case EnumZalvoviaProduct.ZalvoviaVehicleHire: 
          regKeyPath      = "Software\\Zalvovia Vehicle Hire"; 
          break;
        case EnumZalvoviaProduct.ZalvoviaStorage: 
          regKeyPath      = "Software\\Zalvovia Self Storage"; 
          break;
        case EnumZalvoviaProduct.ZalvoviaEquipmentHire: 
          regKeyPath      = "Software\\Zalvovia Equipment Hire"; 
          break;
        case EnumZalvoviaProduct.ZalvoviaProcurement: 
          regKeyPath      = "Software\\Khaya"; 
          break;
      }

      return regKeyPath;
    }

    /// <summary>
    /// Get legacy settings directory path based on Zalvovia products.
    /// </summary>
    /// <param name="zalvoviaProduct"></param>
    /// <returns></returns>
    public static string GetZalvoviaProductLegacySettingsPath(EnumZalvoviaProduct zalvoviaProduct)
    { 
      // Products without a case leave the legacy path empty. Directory.Exists returns false for an
      // empty string, so they return empty.
      string settingsPath     = "";
      string legacySettingsPath = "";

      switch (zalvoviaProduct)
      {
        case EnumZalvoviaProduct.ZalvoviaProperty:
          legacySettingsPath  = @"C:\Program Files (x86)\Novtel Property Management\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaVehicleHire:
          legacySettingsPath  = @"C:\Program Files (x86)\Novtel Vehicle Hire\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaStorage:
          legacySettingsPath  = @"C:\Program Files (x86)\Novtel Self Storage\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaEquipmentHire:
          legacySettingsPath  = @"C:\Program Files (x86)\Novtel Equipment Hire\Settings";
          break;
      }
      // check if directory exists
      if (Directory.Exists(legacySettingsPath))
      {
        settingsPath        = legacySettingsPath;
      }

      return settingsPath;
    }

    /// <summary>
    /// Get full Zalvovia registry path
    /// </summary>
    /// <param name="zalvoviaProduct"></param>
    /// <returns></returns>
    public static string GetZalvoviaProductRegistrySettingsPath(EnumZalvoviaProduct zalvoviaProduct)
    {
      // return value 
      string settingsDirPath  = "";
      // get registry key path
      RegistryKey rKey        = Registry.CurrentUser.OpenSubKey(GetZalvoviaProductRegKeyName(zalvoviaProduct), false);
      // A missing key gives an empty result rather than an exception.
      if (rKey != null)
      { 
        // get the settings path key if it exists
        switch(zalvoviaProduct)
        { 
          // Only these three products read a SettingsPath value, so storage and procurement return
          // empty even when their key exists.
          case EnumZalvoviaProduct.ZalvoviaProperty: 
          case EnumZalvoviaProduct.ZalvoviaVehicleHire: 
          case EnumZalvoviaProduct.ZalvoviaEquipmentHire: 
            // The default of "" covers a key that lacks this value, so ToString is never called on
            // null.
            settingsDirPath     = rKey.GetValue("SettingsPath", "").ToString();
            break;
        }         
      }

      return settingsDirPath;
    }

    /// <summary>
    /// Get default setting dir path for specified Zalvovia product
    /// </summary>
    /// <param name="zalvoviaProduct"></param>
    /// <returns></returns>
    public static string GetZalvoviaProductDefaultSettingsPath(EnumZalvoviaProduct zalvoviaProduct)
    { 
      // return value
      string defaultSettingsDirPath = "";

      // generate default path
      string zalvoviaPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\";
      // A product without a case keeps the bare application-data folder plus a trailing separator,
      // and that folder is returned whenever it exists.
      switch (zalvoviaProduct)
      { 
        case EnumZalvoviaProduct.ZalvoviaProperty: 
          zalvoviaPath += @"Zalvovia Property Management\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaVehicleHire: 
          zalvoviaPath += @"Zalvovia Vehicle Hire\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaStorage: 
          zalvoviaPath += @"Zalvovia Self Storage\Settings";
          break;
        case EnumZalvoviaProduct.ZalvoviaEquipmentHire: 
          zalvoviaPath += @"Zalvovia Equipment Hire\Settings";
          break;
      }

      // use this system's directory separator (Mono)
      zalvoviaPath = zalvoviaPath.Replace('\\', Path.DirectorySeparatorChar);
      // Only a folder that already exists is returned; otherwise the result is empty.
      if (Directory.Exists(zalvoviaPath))
      {
        defaultSettingsDirPath = zalvoviaPath;
      }

      return defaultSettingsDirPath; 
    }

    /// <summary>
    /// Get the dataset list from the registry for the specified product.
    /// </summary>
    /// <param name="zalvoviaProduct"></param>
    /// <returns></returns>
    public static List<ZalvoviaDataSet> GetZalvoviaDatasetsFromRegistry(EnumZalvoviaProduct zalvoviaProduct)
    {
      List<ZalvoviaDataSet> dbList      = new List<ZalvoviaDataSet>();
      RegistryKey rKey                = Registry.CurrentUser.OpenSubKey(GetZalvoviaProductRegKeyName(zalvoviaProduct), false);
      string databaseName;
      string userName;
      string password;
      string server;

      switch (zalvoviaProduct)
      { 
        // Only procurement keeps a SQL Server definition in the registry, so every other product
        // gets an empty list.
        case EnumZalvoviaProduct.ZalvoviaProcurement:           
          // Without the key the list stays empty.
          if (rKey != null)
          {
            // get the settings from the registry 
            databaseName = rKey.GetValue("SQLDBName", "").ToString();
            userName     = rKey.GetValue("SQLLoginName", "").ToString();
            password     = rKey.GetValue("SQLPassword", "").ToString();
            server       = rKey.GetValue("SQLServerName", "").ToString();

            // The generated string contains "SQL", so setting ZalvoviaPath makes this dataset's
            // derived type MSSQL.
            ZalvoviaDataSet zalvoviaDS = new ZalvoviaDataSet{
              DataSetName     = "Default Dataset",
              ZalvoviaPath      = GenerateMSSQLConnString(server, userName, password, databaseName),
              ZalvoviaProduct   = zalvoviaProduct
            };

            dbList.Add(zalvoviaDS);
            }          
          break;
      }

      return dbList;
    }

    /// <summary>
    /// Generate a SQL Server connection string from the server and login settings.
    /// </summary>
    /// <param name="server"></param>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    /// <param name="databaseName"></param>
    /// <returns></returns>
    private static string GenerateMSSQLConnString(string server, string userName, 
      string password, string databaseName)
    {
      // For example, server "db1", user "u", password "p" and database "stock" give
      // Provider=SQLNCLI10.1;SERVER=db1;User Id=u;Password=p;Persist Security
      // Info=true;Database=stock. Empty registry values still produce every key, just with empty
      // values.
      string connStr = "Provider=SQLNCLI10.1;";

      connStr += "SERVER=";
      connStr += server;
      connStr += ";";

      connStr += "User Id=";
      connStr += userName;
      connStr += ";";
      connStr += "Password=";
      connStr += password;
      connStr += ";";

      connStr += "Persist Security Info=true;";

      connStr += "Database=";
      connStr += databaseName;

      return connStr;
    }
    #endregion Helper Methods
  }
}
