/*
 * Tests how ZalvoviaProductDataSets loads the datasets of each product. Equipment Hire datasets
 * come from "Database Sets.xml", which sits in the registry SettingsPath folder or, when that
 * value is "0" or missing, in a default folder under XDG_CONFIG_HOME. The Procurement dataset is a
 * single "Default Dataset" whose connection string is built from the registry SQL values. Lookup
 * by name is also checked.
 */
using System;
using System.IO;
using Microsoft.Win32;
using WelroTo.Classes;
using WelroTo.Models;
using Xunit;

namespace WelroTo.Tests
{
  public class ZalvoviaProductDataSetsTests
  {
    [Fact]
    public void EquipmentHireDataSetsComeFromTheSettingsPathXml()
    {
      // The first pair holds a plain file path and the second a connection string with a provider,
      // so that both database types are read from one XML file.
      string settingsFolder = ProductSettings.WriteEquipmentHire(
        "Main Set", "/data/main.mdb",
        "Head Office", "Provider=SQLOLEDB;Data Source=dbhost;Initial Catalog=hire");
      try
      {
        ZalvoviaProductDataSets productDS = new ZalvoviaProductDataSets(EnumZalvoviaProduct.ZalvoviaEquipmentHire);
        productDS.LoadDataSets();

        // The datasets keep the order of the rows in the XML.
        Assert.Equal(2, productDS.ZalvoviaDataSets.Count);
        ZalvoviaDataSet access = productDS.ZalvoviaDataSets[0];
        Assert.Equal("Main Set", access.DataSetName);
        Assert.Equal("/data/main.mdb", access.ZalvoviaPath);
        // A plain path is classed as Access, and the row whose value holds Provider=SQLOLEDB is
        // classed as MSSQL; each value is kept verbatim as ZalvoviaPath.
        Assert.Equal(EnumZalvoviaDatabaseType.Access, access.ZalvoviaDatabaseType);
        Assert.Equal(EnumZalvoviaProduct.ZalvoviaEquipmentHire, access.ZalvoviaProduct);
        // The lookup trims spaces and ignores case, so "  head OFFICE " finds "Head Office" and
        // returns the same instance that the list holds.
        ZalvoviaDataSet sql = productDS.GetZalvoviaDataSetByName("  head OFFICE ");
        Assert.Same(productDS.ZalvoviaDataSets[1], sql);
        Assert.Equal("Provider=SQLOLEDB;Data Source=dbhost;Initial Catalog=hire", sql.ZalvoviaPath);
        Assert.Equal(EnumZalvoviaDatabaseType.MSSQL, sql.ZalvoviaDatabaseType);
        // An unknown name gives null rather than an exception.
        Assert.Null(productDS.GetZalvoviaDataSetByName("Branch"));
      }
      finally
      {
        ProductSettings.RemoveEquipmentHire(settingsFolder);
      }
    }

    [Fact]
    public void EquipmentHireWithoutRegistrySettingsPathUsesTheDefaultFolder()
    {
      string configHome = Path.Combine(Path.GetTempPath(), "welroto-" + Guid.NewGuid().ToString("N"));
      string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
      Directory.CreateDirectory(Path.Combine(configHome, "Zalvovia Equipment Hire"));
      // The folder made by the helper is moved to <configHome>/Zalvovia Equipment Hire/Settings,
      // so its XML can only be found through the default folder.
      Directory.Move(ProductSettings.WriteEquipmentHire("Main Set", "/data/main.mdb"),
        Path.Combine(configHome, "Zalvovia Equipment Hire", "Settings"));
      // This overwrites the SettingsPath that the helper recorded with "0", which counts as no
      // path being set.
      Registry.CurrentUser.CreateSubKey(ProductSettings.EquipmentHireRegKeyName).SetValue("SettingsPath", "0");
      // Points the default folder at this test's config home.
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
      try
      {
        ZalvoviaProductDataSets productDS = new ZalvoviaProductDataSets(EnumZalvoviaProduct.ZalvoviaEquipmentHire);
        productDS.LoadDataSets();

        Assert.Equal("/data/main.mdb", productDS.GetZalvoviaDataSetByName("Main Set").ZalvoviaPath);

        // the key without a SettingsPath value also means the default folder
        Registry.CurrentUser.CreateSubKey(ProductSettings.EquipmentHireRegKeyName).DeleteValue("SettingsPath");
        // Calling LoadDataSets a second time on the same instance reads the settings again, this
        // time with the value gone.
        productDS.LoadDataSets();
        Assert.Equal("/data/main.mdb", productDS.GetZalvoviaDataSetByName("Main Set").ZalvoviaPath);
      }
      finally
      {
        // The old variable is restored even when an assertion fails, and the key and the whole
        // config home, which now holds the moved settings folder, are removed.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
        ProductSettings.RemoveEquipmentHire(configHome);
      }
    }

    [Fact]
    public void ProcurementDataSetComesFromTheRegistrySqlSettings()
    {
      ProductSettings.WriteProcurement("dbhost", "buyer", "secret", "khayadb");
      try
      {
        ZalvoviaProductDataSets productDS = new ZalvoviaProductDataSets(EnumZalvoviaProduct.ZalvoviaProcurement);
        productDS.LoadDataSets();

        ZalvoviaDataSet zalvoviaDS = Assert.Single(productDS.ZalvoviaDataSets);
        Assert.Equal("Default Dataset", zalvoviaDS.DataSetName);
        Assert.Equal(EnumZalvoviaDatabaseType.MSSQL, zalvoviaDS.ZalvoviaDatabaseType);
        // Each registry value becomes one key=value part of the string, and the database name
        // comes last.
        Assert.Contains("SERVER=dbhost;", zalvoviaDS.ZalvoviaPath);
        Assert.Contains("User Id=buyer;", zalvoviaDS.ZalvoviaPath);
        Assert.Contains("Password=secret;", zalvoviaDS.ZalvoviaPath);
        Assert.EndsWith("Database=khayadb", zalvoviaDS.ZalvoviaPath);

        // a login without a stored password
        Registry.CurrentUser.CreateSubKey(ProductSettings.ProcurementRegKeyName).DeleteValue("SQLPassword");
        productDS.LoadDataSets();
        // Without a stored password the string still holds an empty Password= part.
        Assert.Contains("User Id=buyer;Password=;", Assert.Single(productDS.ZalvoviaDataSets).ZalvoviaPath);
      }
      finally
      {
        ProductSettings.RemoveProcurement();
      }
    }
  }
}
