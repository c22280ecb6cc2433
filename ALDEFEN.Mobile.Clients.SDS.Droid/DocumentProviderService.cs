/*
 * Notifies observers of this app's document-provider roots URI that the roots may have changed, so
 * a file picker queries them again.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using ALDEFEN.Mobile.Clients.SDS.Droid;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
	public class DocumentProviderService : IDocumentProviderService
	{
		public DocumentProviderService ()
		{

		}

		public void NotifyChange()
		{
			// DocumentsContract only exists from API 19 (KitKat), so on older devices this method
			// does nothing.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
			{
				Application.Context.ContentResolver.NotifyChange(DocumentsContract.BuildRootsUri(SDSProvider.AUTHORITY), null, false);
			}
		}
	}
}
