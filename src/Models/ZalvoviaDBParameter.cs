/*
 * Holds one named query parameter as a plain mutable record of name, value, size, direction and
 * database type. The constructors fill more fields the more arguments they take, and any field
 * they skip keeps the default set below. ZalvoviaDBContext later copies every field onto an OleDb
 * parameter in list order.
 */
using System; 
using System.Data;

namespace WelroTo.Models
{ 
  public class ZalvoviaDBParameter
  {
    private string _name = string.Empty;
    private object _value = null;
    /// <summary>
    /// Zero means no explicit size, and in that case PrepareCommand leaves the provider's own size
    /// untouched.
    /// </summary>
    private int _size = 0;
    private ParameterDirection _direction = ParameterDirection.Input;
    /// <summary>
    /// Any constructor that does not take direction or type falls back to Input and String.
    /// </summary>
    private DbType _type = DbType.String;

    public ZalvoviaDBParameter(string name)
    {
      _name = name;
    }

    public ZalvoviaDBParameter(string name, object value)
    {
      _name = name;
      _value = value;
    }

    public ZalvoviaDBParameter(string name, DbType type, object value)
    {
      _name = name;
      _type = type;
      _value = value;
    }

    public ZalvoviaDBParameter(string name, DbType type, 
      ParameterDirection direction, object value)
    {
      _name = name;
      _type = type;
      _direction = direction;
      _value = value;
    }

    public ZalvoviaDBParameter(string name, DbType type, int size, 
      ParameterDirection direction, object value)
    {
      _name = name;
      _type = type;
      _size = size;
      _direction = direction;
      _value = value;
    }

    #region Properties
    
    /// <summary>
    /// Name of the parameter
    /// </summary>
    public string Name 
    {
      get { return _name; }
      set { _name = value;  }
    }

    /// <summary>
    /// Value of the parameter
    /// </summary>
    public object Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public int Size
    {
      get { return _size; }
      set { _size = value; }
    }

    public ParameterDirection Direction
    {
      get { return _direction; }
      set { _direction = value; }
    }

    public DbType Type
    {
      get { return _type; }
      set { _type = value; }
    }
    #endregion Properties

  }
}
