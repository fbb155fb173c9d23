using System; 
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using WelroTo.Models;

namespace WelroTo.Classes
{ 
  /// <summary>
  /// Wraps one OleDbConnection per dataset. Initialize must run before any other member, since they
  /// all use _connection. Each Execute call opens and closes the connection itself.
  /// </summary>
  public class ZalvoviaDBContext
  {
    private OleDbConnection _connection;
    private string _lastError;
    
    #region Helper Methods

    /// <summary>
    /// Generate a connection string based on the path based on Zalvovia Products.
    /// </summary>
    /// <param name="dbPath"></param>
    /// <returns></returns>
    private string GenerateAccessConnString(string dbPath)
    {
      // The path is wrapped in single quotes so that a path containing spaces stays one value.
      string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" +
        "Data Source='";

      connStr += dbPath;
      connStr += "';Persist Security Info=True;" +
        "Jet OLEDB:Database Password=YOUR_DATABASE_PASSWORD";

      return connStr;
    }

    private void OpenConnection()
    {
        // Opening an already open connection throws InvalidOperationException, so Open is only
        // called from another state.
        if (_connection.State != ConnectionState.Open)
        {
            _connection.Open();
        }
    }

    private void CloseConnection()
    {
        if (_connection.State != ConnectionState.Closed)
        {
            _connection.Close();
        }
    }

    /// <summary>
    /// Parameters are added in list order. Names are copied, but the "?" placeholders are bound by
    /// position.
    /// </summary>
    private OleDbCommand PrepareCommand(string cmdText, ZalvoviaDBParameters parameters)
    {
      OleDbCommand dbCommand      = _connection.CreateCommand();
      dbCommand.CommandText       = cmdText;

      if (parameters != null)
      {
        foreach (ZalvoviaDBParameter param in parameters)
        {
          OleDbParameter oledbParam   = dbCommand.CreateParameter();
          oledbParam.ParameterName    = param.Name;
          oledbParam.Value            = param.Value;
          oledbParam.Direction        = param.Direction;
          oledbParam.DbType           = param.Type;
          // A size of 0 leaves the size the provider infers from the value.
          if (param.Size != 0)
          {
            oledbParam.Size = param.Size;
          }
          dbCommand.Parameters.Add(oledbParam);
        }
      }
      return dbCommand;
    }
    #endregion Helper Methods
    /// <summary>
    /// Initialize the class's oledb connection based on the zalvovia product type and database option.
    /// </summary>
    /// <param name="zalvoviaDataSet"></param>
    public void Initialize(ZalvoviaDataSet zalvoviaDataSet)
    {
      string connectionString;
      // Access datasets hold a file path that is wrapped into a Jet string. MSSQL datasets already
      // hold a complete OLE DB connection string, which is used as is.
      if (zalvoviaDataSet.ZalvoviaDatabaseType == EnumZalvoviaDatabaseType.Access)
      {
        connectionString = GenerateAccessConnString(zalvoviaDataSet.ZalvoviaPath);
      }
      else
      {
        connectionString = zalvoviaDataSet.ZalvoviaPath;
      }       
      

      // This only creates the connection. Nothing is opened until a query runs or TestConnection
      // is called.
      _connection = new OleDbConnection(connectionString);
    }

    /// <summary>
    /// Test the connection by opening and closing it
    /// </summary>
    public bool TestConnection()
    {
      // Only OleDbException is caught and recorded in LastError; other exception types reach the
      // caller.
      bool isOk = false;
      try
      { 
        _connection.Open();
        _connection.Close();

        isOk = true;
      }
      catch (OleDbException oleDBException)
      {
        _lastError = oleDBException.Message;
        isOk = false;
      }

      return isOk;
    }

    /// <summary>
    /// Wrapper for fill and query execution. 
    /// Parameters are passed in the order that they are in the list. 
    /// </summary>
    /// <param name="query"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public DataTable ExecuteQueryDT(string query, ZalvoviaDBParameters parameters = null)
    {
      // Any failure is rethrown as a plain Exception carrying only the message, which is also
      // stored in LastError. The finally closes the connection on both paths.
      try
      {
        OpenConnection();        
        OleDbCommand cmd    = PrepareCommand(query, parameters);
        DataTable dt        = new DataTable();

        // Fill leaves a connection in the state it finds it. Because the connection is already
        // open here, it stays open until the finally block.
        OleDbDataAdapter da = new OleDbDataAdapter(cmd);

        da.Fill(dt);

        return dt;
      }
      catch (Exception ex)
      {
        _lastError = "Error occurred while communicating with Zalvovia database: " + ex.Message;
        throw new Exception(_lastError);
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Wrapper for ExecuteNonQuery call
    /// Parameters are passed in the order that they are in the list.
    /// </summary>
    /// <param name="query"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public int ExecuteNonQuery(string query, ZalvoviaDBParameters parameters = null)
    {
      // Same pattern as ExecuteQueryDT. Returns the number of rows affected, so an unknown key
      // gives 0 rather than an error.
      try
      {
        OpenConnection();        
        OleDbCommand cmd    = PrepareCommand(query, parameters);
        return cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        _lastError = "Error occurred while communicating with Zalvovia database: " + ex.Message;
        throw new Exception(_lastError);
      }
      finally
      {
        CloseConnection();
      }
    }

    #region Properties

    /// <summary>
    /// Last error that occurred on the connection
    /// </summary>
    public string LastError
    {
      get { return _lastError; }
    }

    /// <summary>
    /// Retrieve the current connection string of the connection
    /// </summary>
    public string CurrentConnectionString
    {
      // Throws NullReferenceException until Initialize has run.
      get { return _connection.ConnectionString; }
    }

    /// <summary>
    /// Check whether the connection for this db is open.
    /// </summary>
    public bool ConnectionOpen
    {
      get { return _connection.State == ConnectionState.Open; }
    }
    #endregion Properties
  }

}
