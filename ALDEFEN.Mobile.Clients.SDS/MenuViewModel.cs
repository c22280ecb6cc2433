/*
 * Supplies the menu with the selected row and the current user. When the view shows, it loads the
 * user from stored settings if it is offline or has no remote service, and from the remote service
 * otherwise. On Android, the first show instead subscribes to a "reload_menu_user" message that
 * triggers the load, and hiding the view unsubscribes. Load failures are logged by message and not
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using ReactiveUI;
using Xamarin.Forms;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class MenuViewModel : ItemListViewModel
	{
		readonly IRemoteService _remoteService;

		private User _currentUser;

		private MenuItem _selectedItem;

		public bool IsFethcingUserData;

		public MenuViewModel ()
		{
			_remoteService = DependencyService.Get<IRemoteService> ();

			// MenuPage.LoadItems clears these two rows and adds its own.
			Items.Add (new DataRoomPageItem ());
			Items.Add (new LogoutPageItem ());
		}

		bool _subscribed;

		public MenuItem SelectedItem {
			get {
				return _selectedItem;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _selectedItem, value);
			}
		}

		public User CurrentUser {
			get { return _currentUser; }
			set {
				this.RaiseAndSetIfChanged (ref _currentUser, value);
			}
		}

		public async override  void OnViewAppearing ()
		{
			base.OnViewAppearing ();
			// On Android, a show while still subscribed falls to the else branch and loads
			// directly, while the first show after a hide subscribes again without loading.
			if (Xamarin.Forms.Device.OS == TargetPlatform.Android && !_subscribed) {
				_subscribed = true;
				MessagingCenter.Subscribe<BaseViewModel> (this, "reload_menu_user", async (o) => {
					await GetCurrentUser ().ConfigureAwait (false);
				});
			} else {
				await GetCurrentUser ().ConfigureAwait (false);
			}
		}

		public override void OnViewDisappearing ()
		{
			base.OnViewDisappearing ();
			if (Xamarin.Forms.Device.OS == TargetPlatform.Android) {
				_subscribed = false;
				MessagingCenter.Unsubscribe<BaseViewModel> (this, "reload_menu_user");
			}
		}

		async Task GetCurrentUser ()
		{
			try { 
				if (_remoteService == null || !CrossConnectivity.Current.IsConnected) {
					// When offline or without a remote service, the user is built from stored
					// settings on the calling thread, with no remote call.
					CurrentUser = new User ();
					CurrentUser.Username = Settings.UsernameSettings;
					CurrentUser.LastName = Settings.UsersLastnameSettings;
					CurrentUser.Name = Settings.UsersnameSettings;
				} else {
					var user = await _remoteService.GetUser ().ConfigureAwait (false);
					// A null reply keeps the user already shown, so a blank remote result does not
					// wipe the labels. The bound labels change on the main thread.
					if (user != null) {
						Device.BeginInvokeOnMainThread (() => CurrentUser = new User { Username = user.Username, LastName = user.LastName, Name = user.Name });
					}
				}
			} catch (Exception e) {
				Log.Track (e.Message);
			}
		}
	}
}
