// Stand-in for System.Data.OleDb.OleDbConnection, compiled only off Windows: Mono's own OLE DB
// classes only throw NotImplementedException, and neither Jet nor SQL Server can be had here.
// A Microsoft.Jet provider opens the Data Source file as a SQLite database (Mono.Data.Sqlite);
// any other provider is taken as SQL Server and handed to a MariaDB server (MySqlConnector).
using System.Data.Common;
using Mono.Data.Sqlite;
using MySqlConnector;

namespace System.Data.OleDb
{
  public class OleDbConnection
  {
    private string _connectionString;
    private DbConnection _inner;

    public OleDbConnection(string connectionString)
    {
      _connectionString = connectionString;

      DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
      builder.ConnectionString = connectionString;
      object provider;
      builder.TryGetValue("Provider", out provider);
      builder.Remove("Provider");

      // A connection string without Provider goes to MariaDB here, while OleDbConnection rejects
      // it.
      if (Convert.ToString(provider).StartsWith("Microsoft.Jet", StringComparison.OrdinalIgnoreCase))
      {
        // as Jet, a missing file is an error; the Jet password is not used
        DbConnectionStringBuilder sqliteBuilder = new DbConnectionStringBuilder();
        sqliteBuilder["Data Source"] = builder["Data Source"];
        sqliteBuilder["FailIfMissing"] = "True";
        _inner = new SqliteConnection(sqliteBuilder.ConnectionString);
      }
      else
      {
        _inner = new MySqlConnection(builder.ConnectionString);
      }
    }

    /// <summary>
    /// The inner connection that the commands run on
    /// </summary>
    internal DbConnection Inner
    {
      get { return _inner; }
    }

    public string ConnectionString
    {
      get { return _connectionString; }
    }

    public ConnectionState State
    {
      get { return _inner.State; }
    }

    public void Open()
    {
      try
      {
        _inner.Open();
      }
      catch (Exception ex)
      {
        throw new OleDbException(ex.Message, ex);
      }
    }

    public void Close()
    {
      _inner.Close();
    }

    public OleDbCommand CreateCommand()
    {
      return new OleDbCommand(this);
    }
  }
}
