using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// The table model renderer of CustomTableView; its cells are those of the default one.
    /// </summary>
    public class CustomTableViewModelRenderer : TableViewModelRenderer
    {
        public CustomTableViewModelRenderer(Context context, Android.Widget.ListView listView, TableView view)
            : base(context, listView, view)
        {
        }
    }
}
