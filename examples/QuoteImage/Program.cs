/*
 * Checks the arguments, writes the settings folder given first to the current user's SettingsPath
 * registry value, and then creates and initialises the image manager. It then runs one of three
 * commands on the manager: store an item's quote image, report its stored size, or save it to a
 * folder.
 */
using System;
using Microsoft.Win32;
using WelroTo.Classes;
using WelroTo.Interfaces;

namespace QuoteImage
{
  /// <summary>
  /// Does the Equipment Hire application's part: records the settings folder, creates the image
  /// manager as the application does over COM, and runs one command on it.
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      // With fewer than two arguments the command is empty, which fails the check below and prints
      // the usage.
      string command = args.Length > 1 ? args[1] : "";
      // The counts include the settings folder and the command, so "get" needs two more arguments,
      // "update" three and "save" four.
      if (!((command == "update" && args.Length == 5) || (command == "get" && args.Length == 4) ||
        (command == "save" && args.Length == 6)))
      {
        Console.WriteLine("Usage: QuoteImage.exe <settingsFolder> update <dataSet> <itemCode> <imageFile>" +
          " | get <dataSet> <itemCode> | save <dataSet> <itemCode> <destinationFolder> <fileName>");
        return 1;
      }

      using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey("Software\\Zalvovia Equipment Hire"))
      {
        rKey.SetValue("SettingsPath", args[0]);
      }
      IZalvoviaEHImageManager imageManager = new ZalvoviaEHImageManager();
      imageManager.Initialize();

      switch (command)
      {
        case "update":
          imageManager.UpdateHireItemQuoteImage(args[2], args[3], args[4]);
          break;
        case "get":
          byte[] imageData = imageManager.GetHireItemQuoteImage(args[2], args[3]);
          // A null result means the item holds no stored image.
          Console.WriteLine(imageData == null ? "No quote image stored" : "Quote image: " + imageData.Length + " bytes");
          break;
        case "save":
          imageManager.SaveHireItemQuoteImageToDisk(args[2], args[3], args[4], args[5]);
          break;
      }
      return 0;
    }
  }
}
