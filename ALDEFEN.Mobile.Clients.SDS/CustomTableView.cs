/*
 * A TableView subclass with an empty constructor and no added members.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class CustomTableView : TableView
	{
		public CustomTableView ()
		{
		}
	}
}
