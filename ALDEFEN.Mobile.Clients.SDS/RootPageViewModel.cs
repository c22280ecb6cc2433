/*
 * Declares a root page view model that adds nothing beyond BaseViewModel.
 */
namespace ALDEFEN.Mobile.Clients.SDS
{
	public class RootPageViewModel:BaseViewModel
	{
		public RootPageViewModel ()
		{
		}
	}
}
