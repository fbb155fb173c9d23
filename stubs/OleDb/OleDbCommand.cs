// Stand-in for System.Data.OleDb.OleDbCommand off Windows (see OleDbConnection.cs): runs its text
// on the inner SQLite or MariaDB connection, each ? taking the next parameter in the order added.
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.OleDb
{
  public class OleDbCommand
  {
    private OleDbConnection _connection;
    private List<OleDbParameter> _parameters = new List<OleDbParameter>();

    public OleDbCommand(OleDbConnection connection)
    {
      _connection = connection;
    }

    public string CommandText { get; set; }

    public List<OleDbParameter> Parameters
    {
      get { return _parameters; }
    }

    public OleDbParameter CreateParameter()
    {
      return new OleDbParameter();
    }

    public int ExecuteNonQuery()
    {
      using (DbCommand cmd = CreateInnerCommand())
      {
        return cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Make the inner command, with unnamed parameters so that they bind in order.
    /// </summary>
    /// <returns></returns>
    internal DbCommand CreateInnerCommand()
    {
      DbCommand cmd = _connection.Inner.CreateCommand();
      cmd.CommandText = CommandText;
      foreach (OleDbParameter param in _parameters)
      {
        DbParameter innerParam = cmd.CreateParameter();
        innerParam.DbType = param.DbType;
        innerParam.Direction = param.Direction;
        innerParam.Value = param.Value;
        if (param.Size != 0)
        {
          innerParam.Size = param.Size;
        }
        cmd.Parameters.Add(innerParam);
      }
      return cmd;
    }
  }
}
