/*
 * Resolves image file names to branded image sources and hex strings to colors.
 * ToBrandingImageSource looks for a customer-specific copy of the image inside a Brandings folder
 * in local storage, checking each folder listed in BrandingHelpers.CustomerFolders. When no copy
 * is found, it falls back to the plain file name.
 */
using System;
using Xamarin.Forms;
using System.IO;
using PCLStorage;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Branding extensions.
    /// </summary>
    public static class BrandingExtensions
    {
        /// <summary>
        /// Converts to the branding image source.
        /// </summary>
        /// <returns>The branding image source.</returns>
        /// <param name="imageSource">Image source.</param>
        public static ImageSource ToBrandingImageSource(this string imageSource)
        {
            var brandingsDirectory = Path.Combine(FileSystem.Current.LocalStorage.Path, "Brandings");


            // The async storage calls are waited on with .Result, so this method blocks the
            // calling thread until each check finishes.
            if (FileSystem.Current.LocalStorage.CheckExistsAsync(brandingsDirectory).Result == ExistenceCheckResult.FolderExists)
            {
                IFolder brandingFolder = FileSystem.Current.LocalStorage.GetFolderAsync(brandingsDirectory).Result;

                IFile resultFile = null;
                if (BrandingHelpers.CustomerFolders != null && BrandingHelpers.CustomerFolders.Count > 0)
                {
                    // The loop walks the customer folders from last to first and never stops
                    // early, so the match with the lowest index wins. For example, with folders
                    // [A, B] both holding the image, B is found first and then replaced by A.
                    for (int i = BrandingHelpers.CustomerFolders.Count - 1; i >= 0; i--)
                    {
                        var customerImage = Path.Combine(BrandingHelpers.CustomerFolders[i], imageSource);
                        if (brandingFolder.CheckExistsAsync(customerImage).Result == ExistenceCheckResult.FileExists)
                        {
                            resultFile = brandingFolder.GetFileAsync(customerImage).Result;
                        }
                    }
                }

                if (resultFile != null)
                {
                    return ImageSource.FromFile(resultFile.Path);
                }
                else
                {
                    return ImageSource.FromFile(imageSource);
                }
            }
            else
            {
                return ImageSource.FromFile(imageSource);
            }
        }

        /// <summary>
        /// Colors from hex color.
        /// </summary>
        /// <returns>The form hex color.</returns>
        /// <param name="hexColor">Hex color.</param>
        public static Color ColorFromHexColor(this string hexColor)
        {
            // Only strings starting with '#' are parsed; anything else, such as "red", yields
            // Purple.
            if (hexColor.StartsWith("#", StringComparison.OrdinalIgnoreCase))
            {
                return Xamarin.Forms.Color.FromHex(hexColor);
            }
            else
            {
                return Xamarin.Forms.Color.Purple;
            }
        }
    }
}
