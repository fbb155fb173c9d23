/*
 * Lets COM callers store, read and export the quote image of an equipment-hire item. Initialize
 * must run first, because it loads the product's datasets and creates the serializer that the
 * update and save paths use. Each call looks up a dataset by name and builds a fresh database
 * context from it. It then runs one parameterised statement against the Item table, matched on
 * Code.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;
using WelroTo.Interfaces;
using WelroTo.Models;

namespace WelroTo.Classes
{
  /// <summary>
  /// With ClassInterfaceType.None, COM clients see only the members of IZalvoviaEHImageManager.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public class ZalvoviaEHImageManager : IZalvoviaEHImageManager
  {
    ZalvoviaProductDataSets _zalvoviaProductDS;
    ImageSerializer _imageSerializer;
    
    #region Interface Implementation 

    public void Initialize()
    { 
      _zalvoviaProductDS    = new ZalvoviaProductDataSets(EnumZalvoviaProduct.ZalvoviaEquipmentHire);
      _zalvoviaProductDS.LoadDataSets();

      _imageSerializer    = new ImageSerializer();
    }

    /// <summary>
    /// Get the specified dataset.
    /// </summary>
    /// <param name="dataSetName"></param>
    /// <returns></returns>
    private ZalvoviaDataSet GetZalvoviaDataSetByName(string dataSetName)
    { 
      ZalvoviaDataSet zalvoviaDS = null;
      // Before Initialize the collection is null, so every lookup returns null and the public
      // methods quietly do nothing.
      if (_zalvoviaProductDS != null)
      {
        zalvoviaDS = _zalvoviaProductDS.GetZalvoviaDataSetByName(dataSetName);
      }

      return zalvoviaDS;
    }

    public void UpdateHireItemQuoteImage(string dataSetName, string itemCode, string imageFilePath)
    { 
      // check if the file is available
      ZalvoviaDataSet zalvoviaDS = GetZalvoviaDataSetByName(dataSetName);
      if (zalvoviaDS != null)
      { 
        // A missing file leaves the row unchanged and raises no error.
        if (File.Exists(imageFilePath))
        { 
          ZalvoviaDBContext dbContext = new ZalvoviaDBContext();
          dbContext.Initialize(zalvoviaDS);
          
          // OleDb binds ? placeholders by position, so the three parameters must be added in
          // exactly this order; their names play no part in matching.
          string cmdText = "UPDATE Item SET QuoteImageFileName = ?, QuoteImageData = ? WHERE Code = ?";
          ZalvoviaDBParameters parameters = new ZalvoviaDBParameters();
          ZalvoviaDBParameter param = new ZalvoviaDBParameter("quoteImageFileName");
          param.Type = System.Data.DbType.String;
          param.Direction = System.Data.ParameterDirection.Input;
          param.Value = Path.GetFileName(imageFilePath);          
          parameters.Add(param);
          param = new ZalvoviaDBParameter("quoteImageData");
          param.Type = System.Data.DbType.Binary;
          param.Direction = System.Data.ParameterDirection.Input;
          // The raw file bytes are stored, so the image format is kept exactly as it was on disk.
          param.Value = _imageSerializer.ConvertImageToByteArray(imageFilePath);
          parameters.Add(param);
          param = new ZalvoviaDBParameter("code");
          param.Type = System.Data.DbType.String;
          param.Direction = System.Data.ParameterDirection.Input;
          param.Value = itemCode;
          parameters.Add(param);

          // Zero rows affected, as with an unknown item code, goes unreported; database failures
          // arrive as exceptions.
          dbContext.ExecuteNonQuery(cmdText, parameters);          
        }
      }
    }

    public byte[] GetHireItemQuoteImage(string dataSetName, string itemCode)
    { 
      ZalvoviaDataSet zalvoviaDS = GetZalvoviaDataSetByName(dataSetName);
      byte[] imageData = null;

      if (zalvoviaDS != null)
      { 
        ZalvoviaDBContext dbContext = new ZalvoviaDBContext();
        dbContext.Initialize(zalvoviaDS);

        string cmdText = "SELECT QuoteImageData FROM Item WHERE Code = ?";
        ZalvoviaDBParameters parameters = new ZalvoviaDBParameters();
        ZalvoviaDBParameter param = new ZalvoviaDBParameter("code");
        param.Type = System.Data.DbType.String;
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = itemCode;
        parameters.Add(param);

        DataTable dtQuoteImage = dbContext.ExecuteQueryDT(cmdText, parameters);
        if (dtQuoteImage != null)
        { 
          if (dtQuoteImage.Rows.Count > 0)
          { 
            // A NULL column comes back as DBNull and yields null rather than an empty array. Only
            // the first matching row is read.
            if (dtQuoteImage.Rows[0][0] != DBNull.Value)
            { 
              imageData = (byte[])dtQuoteImage.Rows[0][0];
            }
          }
        }
      }

      return imageData;
    }

    public void SaveHireItemQuoteImageToDisk(string dataSetName, string itemCode, string destinationPath, string destinationFileName)
    { 
      byte[] imageData = GetHireItemQuoteImage(dataSetName, itemCode);
      // Nothing is written when the item has no stored image.
      if (imageData != null)
      { 
        _imageSerializer.SaveByteArrayImageToDisk(imageData, destinationPath, destinationFileName);
      }
    }
    #endregion Interface Implementation
  }
}
