// Stand-in for System.Data.OleDb.OleDbDataAdapter off Windows (see OleDbConnection.cs): fills a
// table from the rows that its command reads on the inner connection.
using System.Data.Common;

namespace System.Data.OleDb
{
  public class OleDbDataAdapter
  {
    private OleDbCommand _selectCommand;

    public OleDbDataAdapter(OleDbCommand selectCommand)
    {
      _selectCommand = selectCommand;
    }

    /// <summary>
    /// This does not open a closed connection, unlike OleDbDataAdapter.Fill, which opens it and
    /// closes it again.
    /// </summary>
    public void Fill(DataTable dataTable)
    {
      using (DbCommand cmd = _selectCommand.CreateInnerCommand())
      using (DbDataReader reader = cmd.ExecuteReader())
      {
        dataTable.Load(reader);
      }
    }
  }
}
