// Stand-in for System.Data.OleDb.OleDbParameter off Windows (see OleDbConnection.cs). Positional,
// as in OLE DB: the name is kept but not used to bind.
namespace System.Data.OleDb
{
  public class OleDbParameter
  {
    public string ParameterName { get; set; }
    public object Value { get; set; }
    /// <summary>
    /// Direction defaults to 0, not to Input as in OleDbParameter.
    /// </summary>
    public ParameterDirection Direction { get; set; }
    public DbType DbType { get; set; }
    public int Size { get; set; }
  }
}
