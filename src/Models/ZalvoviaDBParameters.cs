using System.Collections.Generic; 
using System.Linq; 
using System.Collections;

namespace WelroTo.Models
{ 
  /// <summary>
  /// Ordered parameter list. OLE DB binds "?" placeholders by position, so parameters must be added
  /// in the same order as their placeholders in the command text.
  /// </summary>
  public class ZalvoviaDBParameters : IEnumerable
  {
    private List<ZalvoviaDBParameter> _parameters = new List<ZalvoviaDBParameter>();

    /// <summary>
    /// Add a new parameter to the list
    /// </summary>
    /// <param name="parameter"></param>
    public void Add(ZalvoviaDBParameter parameter)
    {
      // Duplicate names are not checked; each entry becomes its own positional parameter.
      _parameters.Add(parameter);
    }

    /// <summary>
    /// Add a new parameter to the list with the name, the other defaults apply.
    /// </summary>
    /// <param name="parameterName"></param>
    /// <returns></returns>
    public ZalvoviaDBParameter Add(string parameterName)
    {
      ZalvoviaDBParameter param = new ZalvoviaDBParameter(parameterName);
      Add(param);

      return param;
    }

    public void Clear()
    {
      _parameters.Clear();
    }

    /// <summary>
    /// Get the count of the parameters in the list
    /// </summary>
    public int Count
    {
      get
      {
        return _parameters.Count;
      }
    }

    /// <summary>
    /// Retrieve a parameter from the list based on the specified index
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ZalvoviaDBParameter this[int index]
    {
      get
      {
        return _parameters[index];
      }
    }   

    /// <summary>
    /// This enumerator is non-generic, so foreach yields object and callers cast to
    /// ZalvoviaDBParameter.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return _parameters.GetEnumerator();
    }

  }
}
