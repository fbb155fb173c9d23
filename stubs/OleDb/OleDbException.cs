// Stand-in for System.Data.OleDb.OleDbException off Windows (see OleDbConnection.cs): what Open
// throws when the inner connection fails, with its message.
namespace System.Data.OleDb
{
  public class OleDbException : Exception
  {
    public OleDbException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
