/*
 * Menu entry whose Name and DisplayText both take Branding.Texts.MenuUploadKeyText, and whose
 * ImageSource comes from the branding image MenuUploadKey.
 */
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

using Xamarin.Forms.Xaml;

using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;
using ALDEFEN.Mobile.Services;
using ALDEFEN.Mobile.Views.Pages;
using ALDEFEN.Mobile.Views.Layouts;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class UlKeyPageItem : MenuItem
    {
		public UlKeyPageItem ()
        {
			Name = Branding.Texts.MenuUploadKeyText;
            DisplayText = Branding.Texts.MenuUploadKeyText;
		}

        public override ImageSource ImageSource
        {
            // A new image source is built on every read rather than stored.
            get { return Branding.Images.MenuUploadKey.ToBrandingImageSource(); }
        }
	}
}
