/*
 * Plugs a custom table view into Android: the renderer behaves like the stock TableViewRenderer,
 * except that rows are built by CustomTableViewModelRenderer with the current context, list view
 * and table.
 */
using Android.Content;
using Android.Widget;
using ALDEFEN.Mobile.Clients.SDS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomTableView), typeof(ALDEFEN.Mobile.Clients.SDS.Droid.CustomTableViewRenderer))]

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
	public class CustomTableViewRenderer : TableViewRenderer
	{
		public CustomTableViewRenderer()
		{
		}

		protected override TableViewModelRenderer GetModelRenderer(Android.Widget.ListView listView, TableView view)
		{
			return new CustomTableViewModelRenderer(Context, listView, view);
		}
	}
}
