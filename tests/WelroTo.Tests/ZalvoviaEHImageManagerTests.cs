/*
 * Tests the image manager the way the Equipment Hire application uses it. The constructor builds a
 * fresh setup for each test: a temporary Access database with the items DRILL-1 and SAW-2, an
 * image file, and the registry and settings XML that name that database "Main Set". Only after
 * that does it create and initialise the manager. Dispose removes the registry key and both
 * folders. Results are checked through a separate context on the same file, not through the
 * manager.
 */
using System;
using System.Data;
using System.IO;
using WelroTo.Classes;
using WelroTo.Interfaces;
using WelroTo.Models;
using Xunit;

namespace WelroTo.Tests
{
  /// <summary>
  /// The image jobs as the Equipment Hire application joins them: registry SettingsPath,
  /// "Database Sets.xml", and an Access dataset holding the items DRILL-1 and SAW-2.
  /// </summary>
  public class ZalvoviaEHImageManagerTests : IDisposable
  {
    /// <summary>
    /// These are the bytes written to the image file; the tests compare them byte for byte after
    /// each store and read.
    /// </summary>
    private static readonly byte[] ImageBytes = { 137, 80, 78, 71, 0, 13, 255 };
    private string _workFolder;
    private string _settingsFolder;
    private string _imageFile;
    /// <summary>
    /// This context is opened on the same file as the manager's dataset and is used only to read
    /// back what the manager stored.
    /// </summary>
    private ZalvoviaDBContext _dbContext;
    private IZalvoviaEHImageManager _imageManager;

    public ZalvoviaEHImageManagerTests()
    {
      _workFolder = Path.Combine(Path.GetTempPath(), "welroto-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_workFolder);
      string dbFile = Path.Combine(_workFolder, "hire.mdb");
      _dbContext = ZalvoviaDBContextTests.CreateAccessItemDB(dbFile);
      // SAW-2 is never given an image, so it shows that an update changes only the item whose code
      // it names.
      _dbContext.ExecuteNonQuery("INSERT INTO Item (Code) VALUES ('DRILL-1'), ('SAW-2')");
      _imageFile = Path.Combine(_workFolder, "drill.png");
      File.WriteAllBytes(_imageFile, ImageBytes);
      // The settings are written only after the database exists and before the manager is created
      // and initialised.
      _settingsFolder = ProductSettings.WriteEquipmentHire("Main Set", dbFile);

      _imageManager = new ZalvoviaEHImageManager();
      _imageManager.Initialize();
    }

    /// <summary>
    /// xUnit calls Dispose after each test, so every test starts with a new registry key and new
    /// folders.
    /// </summary>
    public void Dispose()
    {
      ProductSettings.RemoveEquipmentHire(_settingsFolder);
      Directory.Delete(_workFolder, true);
    }

    /// <summary>
    /// The stored file name and image data of an item
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    private DataRow ReadItem(string code)
    {
      ZalvoviaDBParameters parameters = new ZalvoviaDBParameters();
      parameters.Add(new ZalvoviaDBParameter("code", code));
      // Rows[0] throws if the code matches no item.
      return _dbContext.ExecuteQueryDT("SELECT QuoteImageFileName, QuoteImageData FROM Item WHERE Code = ?", parameters).Rows[0];
    }

    [Fact]
    public void UpdateStoresTheImageFileNameAndBytes()
    {
      _imageManager.UpdateHireItemQuoteImage("Main Set", "DRILL-1", _imageFile);

      DataRow row = ReadItem("DRILL-1");
      // Only the file name part of the full image path is stored.
      Assert.Equal("drill.png", row[0]);
      Assert.Equal(ImageBytes, row[1]);
      Assert.Equal(DBNull.Value, ReadItem("SAW-2")[1]);
    }

    [Fact]
    public void GetReturnsTheStoredBytes()
    {
      _imageManager.UpdateHireItemQuoteImage("Main Set", "DRILL-1", _imageFile);

      // The dataset name is given in lower case here and still matches "Main Set".
      Assert.Equal(ImageBytes, _imageManager.GetHireItemQuoteImage("main set", "DRILL-1"));
    }

    [Fact]
    public void SaveWritesTheImageInsideTheFolder()
    {
      _imageManager.UpdateHireItemQuoteImage("Main Set", "DRILL-1", _imageFile);
      string destinationFolder = Path.Combine(_workFolder, "out");
      Directory.CreateDirectory(destinationFolder);

      // The file is written to the destination folder under the given name; the folder must
      // already exist.
      _imageManager.SaveHireItemQuoteImageToDisk("Main Set", "DRILL-1", destinationFolder, "quote.png");

      Assert.Equal(ImageBytes, File.ReadAllBytes(Path.Combine(destinationFolder, "quote.png")));
    }

    [Fact]
    public void UnknownDataSetsMissingFilesAndItemsWithoutImageGiveNothing()
    {
      // An unknown dataset name neither throws nor writes anything, and Get then returns null for
      // an item that has no image.
      _imageManager.UpdateHireItemQuoteImage("Branch", "DRILL-1", _imageFile);
      Assert.Equal(DBNull.Value, ReadItem("DRILL-1")[1]);
      Assert.Null(_imageManager.GetHireItemQuoteImage("Main Set", "DRILL-1"));

      _imageManager.UpdateHireItemQuoteImage("Main Set", "DRILL-1", _imageFile);
      Assert.Null(_imageManager.GetHireItemQuoteImage("Branch", "DRILL-1"));
      // A missing source file leaves the stored file name and bytes as they were.
      _imageManager.UpdateHireItemQuoteImage("Main Set", "DRILL-1", Path.Combine(_workFolder, "missing.png"));
      Assert.Equal("drill.png", ReadItem("DRILL-1")[0]);
      Assert.Equal(ImageBytes, _imageManager.GetHireItemQuoteImage("Main Set", "DRILL-1"));
    }
  }
}
