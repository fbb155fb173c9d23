using System; 
using System.Collections.Generic; 
using System.Xml;
using System.IO;
using WelroTo.Models;

namespace WelroTo.Classes
{ 
  /// <summary>
  /// Holds the datasets configured for one product. LoadDataSets fills them from the product's
  /// "Database Sets.xml", or from the registry for Procurement.
  /// </summary>
  public class ZalvoviaProductDataSets
  { 
    private EnumZalvoviaProduct _zalvoviaProduct;    
    private List<ZalvoviaDataSet> _zalvoviaDataSets;
    
    public ZalvoviaProductDataSets(EnumZalvoviaProduct zalvoviaProduct)
    { 
      _zalvoviaProduct    = zalvoviaProduct;      
      _zalvoviaDataSets   = new List<ZalvoviaDataSet>();            
    }

    #region Helper Methods

    /// <summary>
    /// Get registry, legacy and default settings path for the product
    /// </summary>
    /// <returns></returns>
    private string GetZalvoviaProductSettingsPath()
    {
      // The lookup order is the registry SettingsPath value, then the per-user application data
      // folder, then the legacy folder. A registry value of "0" counts as unset. The result is
      // empty when none of them is found.
      string registrySettingsPath = ZalvoviaProductHelper.GetZalvoviaProductRegistrySettingsPath(_zalvoviaProduct);
      string settingsPath = "";
      if ((registrySettingsPath.Length == 0) || (registrySettingsPath == "0"))
      { 
        // check to see if there is a corresponding default or legacy setting
        // check default setting directory
        string defaultSettingsPath = ZalvoviaProductHelper.GetZalvoviaProductDefaultSettingsPath(_zalvoviaProduct);
        if (defaultSettingsPath.Length > 0)
        {
          settingsPath = defaultSettingsPath;
        }
        else
        { 
          // check legacy setting directory
          string legacySettingsPath = ZalvoviaProductHelper.GetZalvoviaProductLegacySettingsPath(_zalvoviaProduct);
          if (legacySettingsPath.Length > 0)
          { 
            settingsPath = legacySettingsPath;
          }
        }          
      }
      else 
      { 
        settingsPath = registrySettingsPath;
      }

      return settingsPath;
    }

    #endregion Helper Methods

    /// <summary>
    /// Load the datasets available for the specified product
    /// </summary>
    public void LoadDataSets()
    {
      // Procurement keeps its single SQL dataset in registry values instead of a settings file.
      if (_zalvoviaProduct != EnumZalvoviaProduct.ZalvoviaProcurement)
      { 
        // Each load replaces the list, so calling it again does not duplicate entries.
        _zalvoviaDataSets         = new List<ZalvoviaDataSet>();
        // the xml file location is stored in the registry under Zalvovia Settings Path
        string settingsPath     = GetZalvoviaProductSettingsPath();
        if (settingsPath.Length > 0)
        { 
          // A missing settings folder or file leaves an empty list, not an error.
          string xmlFileName      = Path.Combine(settingsPath, "Database Sets.xml");
          if (File.Exists(xmlFileName))
          { 
            // use xml text reader to open the file and initialize the lists
            XmlReader xmlReader   = XmlReader.Create(xmlFileName);
            while (xmlReader.Read())
            { 
              // Name is the qualified name, so the prefix must be exactly "z". Each such element
              // becomes one dataset. A row without a ZalvoviaDb attribute throws in the path
              // setter.
              if (xmlReader.Name == "z:row")
              { 
                // set the values
                ZalvoviaDataSet zalvoviaDS    = new ZalvoviaDataSet
                {
                  ZalvoviaProduct     = _zalvoviaProduct,
                  DataSetName       = xmlReader.GetAttribute("SetDescription"),
                  ZalvoviaPath        = xmlReader.GetAttribute("ZalvoviaDb")
                };
                _zalvoviaDataSets.Add(zalvoviaDS);
              }
            }
            // close the reader
            xmlReader.Close(); 
          }
        }
      }
      else 
      { 
        // Zalvovia Procurement / Khaya
        _zalvoviaDataSets = ZalvoviaProductHelper.GetZalvoviaDatasetsFromRegistry(_zalvoviaProduct);
      }

    }

    /// <summary>
    /// Get the specified dataset based on the alias name
    /// </summary>
    /// <param name="dataSetName"></param>
    /// <returns></returns>
    public ZalvoviaDataSet GetZalvoviaDataSetByName(string dataSetName)
    { 
      ZalvoviaDataSet zalvoviaDS = null;
      if (_zalvoviaDataSets != null)
      { 
        if (_zalvoviaDataSets.Count > 0)
        { 
          foreach (ZalvoviaDataSet ds in _zalvoviaDataSets)
          { 
            // The match ignores case and surrounding spaces, e.g. " Main " matches "main", and the
            // first match wins when names repeat. A null dataSetName throws.
            if (ds.DataSetName.Trim().ToLower() == dataSetName.Trim().ToLower())
            { 
              zalvoviaDS = ds;
              break;
            }
          }
        }
      }

      return zalvoviaDS;
    }

    #region Properties

    /// <summary>
    /// The zalvovia product type that this class relates to
    /// </summary>
    public EnumZalvoviaProduct ZalvoviaProduct
    { 
      get { return _zalvoviaProduct; }
    }

    /// <summary>
    /// Collection of the available datasets for the product
    /// </summary>
    public List<ZalvoviaDataSet> ZalvoviaDataSets
    { 
      get { return _zalvoviaDataSets; }
    }

    #endregion Properties
  }
}
