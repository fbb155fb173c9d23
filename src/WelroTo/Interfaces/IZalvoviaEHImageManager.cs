/*
 * Defines the dispatch-only COM contract that the image manager implements. Late-bound callers
 * invoke members by these fixed DispIds, so renumbering them breaks existing callers.
 */
using System.Runtime.InteropServices;

namespace WelroTo.Interfaces
{
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IZalvoviaEHImageManager
  {
    [DispId(1)]
    void Initialize();
    [DispId(2)]
    void UpdateHireItemQuoteImage(string dataSetName, string itemCode, string imageFilePath);
    [DispId(3)]
    byte[] GetHireItemQuoteImage(string dataSetName, string itemCode);
    [DispId(4)]
    void SaveHireItemQuoteImageToDisk(string dataSetName, string itemCode, string destinationPath, string destinationFileName);
  }
}
