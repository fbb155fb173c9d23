/*
 * Reads an image file into raw bytes and writes bytes back to a file, without checking what the
 * content is.
 */
using System;
using System.IO;

namespace WelroTo.Classes
{
  public class ImageSerializer
  {
    public byte[] ConvertImageToByteArray(string filePath)
    {
      if (File.Exists(filePath))
      {
        return File.ReadAllBytes(filePath);
      }

      // A missing file gives null, not an empty array.
      return null;
    }

    public void SaveByteArrayImageToDisk(byte[] imageData, string destinationPath, string fileName)
    { 
      // Null data or a missing folder is skipped silently. Only IOException is caught and printed;
      // other exceptions reach the caller.
      if (imageData != null)
      { 
        if (Directory.Exists(destinationPath))
        { 
          try
          {
            File.WriteAllBytes(Path.Combine(destinationPath, fileName), imageData);
          }
          catch (IOException iox)
          { 
            Console.WriteLine("Error saving image: " + iox.Message);
          }
        }
      }
    }
  }
}
