/*
 * Tests ZalvoviaDBContext against two kinds of dataset. One is an Access dataset on a temporary
 * file that CreateAccessItemDB prepares. The other is the Procurement SQL Server dataset, built
 * from registry settings. AssertItemRoundTrip is shared by both: it inserts one item with
 * positional parameters and reads it back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using WelroTo.Classes;
using WelroTo.Models;
using Xunit;

namespace WelroTo.Tests
{
  public class ZalvoviaDBContextTests
  {
    /// <summary>
    /// The schema script is read once, from the test output folder, the first time this class is
    /// used; the image manager tests reuse it through CreateAccessItemDB.
    /// </summary>
    public static readonly string ItemSql = File.ReadAllText(
      Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Item.sql"));

    /// <summary>
    /// An Access dataset on a new SQLite file holding the Item table.
    /// </summary>
    /// <param name="dbFile"></param>
    /// <returns></returns>
    public static ZalvoviaDBContext CreateAccessItemDB(string dbFile)
    {
      // The empty file must exist before the context opens it, because a missing file makes the
      // connection fail (see FailuresAreReported).
      File.WriteAllBytes(dbFile, new byte[0]);
      ZalvoviaDBContext dbContext = new ZalvoviaDBContext();
      dbContext.Initialize(new ZalvoviaDataSet { ZalvoviaPath = dbFile });
      dbContext.ExecuteNonQuery(ItemSql);
      return dbContext;
    }

    /// <summary>
    /// Insert an item and read it back through positional parameters.
    /// </summary>
    /// <param name="dbContext"></param>
    /// <param name="code"></param>
    private static void AssertItemRoundTrip(ZalvoviaDBContext dbContext, string code)
    {
      ZalvoviaDBParameters parameters = new ZalvoviaDBParameters();
      // The parameter names "z", "y" and "x" match no column and are out of order; the values
      // still land in the right columns because they bind to the ? marks in the order added.
      parameters.Add(new ZalvoviaDBParameter("z", code));
      parameters.Add(new ZalvoviaDBParameter("y", "drill.png"));
      // The zero byte and the 255 byte must come back unchanged, which checks that binary values
      // are passed through as they are.
      parameters.Add(new ZalvoviaDBParameter("x", DbType.Binary, new byte[] { 1, 0, 255 }));
      Assert.Equal(1, dbContext.ExecuteNonQuery(
        "INSERT INTO Item (Code, QuoteImageFileName, QuoteImageData) VALUES (?, ?, ?)", parameters));

      parameters = new ZalvoviaDBParameters();
      parameters.Add(new ZalvoviaDBParameter("code", code));
      DataTable dt = dbContext.ExecuteQueryDT("SELECT QuoteImageFileName, QuoteImageData FROM Item WHERE Code = ?", parameters);
      // Assert.Single fails if the code matched no row or several, so each caller must use a code
      // that no other row holds.
      DataRow row = Assert.Single(dt.Rows.Cast<DataRow>());
      Assert.Equal("drill.png", row[0]);
      Assert.Equal(new byte[] { 1, 0, 255 }, row[1]);
    }

    [Fact]
    public void AccessDataSetRunsQueriesOnItsFile()
    {
      string dbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
      try
      {
        ZalvoviaDBContext dbContext = CreateAccessItemDB(dbFile);
        Assert.True(dbContext.TestConnection());
        AssertItemRoundTrip(dbContext, "DRILL-1");
      }
      finally
      {
        File.Delete(dbFile);
      }
    }

    [Fact]
    public void FailuresAreReported()
    {
      string dbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
      ZalvoviaDBContext dbContext = new ZalvoviaDBContext();
      // No file exists at this path, so TestConnection must return false, fill LastError and not
      // create the file.
      dbContext.Initialize(new ZalvoviaDataSet { ZalvoviaPath = dbFile });
      Assert.False(dbContext.TestConnection());
      Assert.False(string.IsNullOrEmpty(dbContext.LastError));
      Assert.False(File.Exists(dbFile));

      try
      {
        dbContext = CreateAccessItemDB(dbFile);
        // A failing query throws a plain Exception with a fixed prefix, and the same message is
        // kept in LastError.
        Exception ex = Assert.Throws<Exception>(() => dbContext.ExecuteQueryDT("SELECT Nothing FROM NoSuchTable"));
        Assert.StartsWith("Error occurred while communicating with Zalvovia database:", ex.Message);
        Assert.Equal(ex.Message, dbContext.LastError);
      }
      finally
      {
        File.Delete(dbFile);
      }
    }

    [Fact]
    public void SqlServerDataSetRunsQueriesOnItsServer()
    {
      // Needs a reachable server on localhost that accepts this login and whose database already
      // holds an Item table.
      ProductSettings.WriteProcurement("localhost", "zalvovia", "zalvovia", "zalvovia");
      ZalvoviaDBContext dbContext = new ZalvoviaDBContext();
      // A fresh GUID code keeps the round trip's single-row check from matching rows left by other
      // runs.
      string code = Guid.NewGuid().ToString("N");
      try
      {
        ZalvoviaProductDataSets productDS = new ZalvoviaProductDataSets(EnumZalvoviaProduct.ZalvoviaProcurement);
        productDS.LoadDataSets();
        dbContext.Initialize(productDS.GetZalvoviaDataSetByName("Default Dataset"));
        Assert.True(dbContext.TestConnection(), dbContext.LastError);
        AssertItemRoundTrip(dbContext, code);
      }
      finally
      {
        ProductSettings.RemoveProcurement();
        ZalvoviaDBParameters parameters = new ZalvoviaDBParameters();
        parameters.Add(new ZalvoviaDBParameter("code", code));
        // The row is deleted in finally, on the context that was already initialised, so that a
        // failed assertion still leaves no test item on the server.
        dbContext.ExecuteNonQuery("DELETE FROM Item WHERE Code = ?", parameters);
      }
    }
  }
}
