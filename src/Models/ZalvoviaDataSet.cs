/*
 * Describes one database that a product uses: a display name, a file path or connection string,
 * the owning product, and the database engine it targets. The engine is never set directly. It is
 * worked out again each time ZalvoviaPath is assigned.
 */
using System; 
using System.Linq; 

namespace WelroTo.Models
{ 
  public enum EnumZalvoviaDatabaseType
  {
    Access = 0, 
    MSSQL = 1
  }

  public enum EnumZalvoviaProduct
  { 
    ZalvoviaProperty = 0, 
    ZalvoviaStorage = 1, 
    ZalvoviaVehicleHire = 2, 
    ZalvoviaRelations = 3, 
    ZalvoviaEquipmentHire = 4, 
    ZalvoviaHospitality = 5, 
    XeroCompanion = 6, 
    ZalvoviaProcurement = 7
  }

  public class ZalvoviaDataSet
  { 
    private string _dataSetName;
    private string _zalvoviaPath;
    private EnumZalvoviaDatabaseType _databaseType;
    private EnumZalvoviaProduct _zalvoviaProduct;

    public ZalvoviaDataSet()
    { 
      // initialize the used fields 
      _dataSetName = "";
      _zalvoviaPath = "";
      // MSSQL holds only until a path is assigned.
      _databaseType = EnumZalvoviaDatabaseType.MSSQL;
      _zalvoviaProduct = EnumZalvoviaProduct.ZalvoviaProperty;
    }
     

    #region Properties 
    
    public string DataSetName
    {
      get { return _dataSetName; }
      set { _dataSetName = value; }
    }

    public string ZalvoviaPath
    {
      get { return _zalvoviaPath; }
      set 
      { 
        _zalvoviaPath = value;
        // This is a case-sensitive substring test. A string containing "Provider=SQLNCLI10.1"
        // selects MSSQL, while "C:\data\items.mdb" has no "SQL" and selects Access.
        if (_zalvoviaPath.Contains("SQL"))
        {
          _databaseType = EnumZalvoviaDatabaseType.MSSQL;
        }
        else
        {
          _databaseType = EnumZalvoviaDatabaseType.Access;
        }      
      }
    }

    /// <summary>
    /// The property is read-only, so change the engine by setting ZalvoviaPath.
    /// </summary>
    public EnumZalvoviaDatabaseType ZalvoviaDatabaseType
    {
      get { return _databaseType; }
    }

    public EnumZalvoviaProduct ZalvoviaProduct
    { 
      get { return _zalvoviaProduct; }
      set { _zalvoviaProduct = value; }
    }
    #endregion Properties 

  }
}
