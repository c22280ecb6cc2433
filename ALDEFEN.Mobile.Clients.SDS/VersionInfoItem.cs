/*
 * Menu entry that shows the app version and carries the name AppVersion.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class VersionInfoItem : MenuItem
	{
		public VersionInfoItem ()
		{
			DisplayText = App.AppVersion;
			Name = "AppVersion";
		}
	}
}
