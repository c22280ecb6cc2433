/*
 * Hosts the app shell: a master-detail page whose master is the menu and whose detail is swapped
 * according to the type of the chosen menu item. The constructor sets App.Navigation, applies the
 * built-in branding once and picks the feature set. It starts the customer branding download when
 * a host is stored, loads configurations on first start, and selects the first menu row, which
 * navigates through the ItemSelected handler. When customer branding arrives, ShowBrandedFeatures
 * rebuilds the menu and reopens a visible login. The logout row runs logout, which clears
 * credentials according to the remember options and opens the login again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.DeviceInfo;
using Acr.UserDialogs;
using ReactiveUI;
using Xamarin.Forms;
using System.Linq;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Clients.SDS.Models.Menu;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class RootPage : MasterDetailPage
	{
		public readonly MenuPage menuPage;

		MenuItem previousItem;

		public RootPage()
		{

			// The TrackTime handle measures everything inside the block and stops when it is
			// disposed at the block's end.
			using (Xamarin.Insights.TrackTime("TimeToLoadRootPage"))
			{
				//assign the rootpage back to the app instance
				App.Navigation = Navigation;

				// Apply Branding
				ApplyBaseBranding.Execute(null);
				// Exactly one feature set is switched on, before the menu below is built.
				if (App.IsSDS)
				{
					// ALDEFEN.Client
					App.SetSDSFeatures();
				} else {
					// EVRARIX StandAlone
					App.SetEVRARIXFeatures();
				} 
				// With a stored host the customer's branding is fetched too; the login that the start
				// opens is built again once it is applied.
				if (!string.IsNullOrWhiteSpace(Settings.HostUriSettings))
					DownloadAndApplyCustomBranding.Execute(null);

				// Next we try to load the configurations
				if(App.Started){
					// Configurations load only for the first RootPage after a start; clearing
					// App.Started makes later constructions skip this.
					App.LoadConfigurations.Execute(null);
					App.Started = false;
				}

				// Setup Menu
				menuPage = new MenuPage() { Icon = (FileImageSource)Branding.Images.MenuIcon.ToBrandingImageSource(), Title = Branding.Texts.MenuText };
				menuPage.Menu.ItemSelected += (sender, e) =>
				{
					var item = e.SelectedItem as MenuItem;
					// A null selection arrives when the selection is cleared, as for the logout
					// row, and must not navigate.
					if (item == null)
					{
						return;
					}
					NavigateTo(item);
					if (item.GetType() == typeof(LogoutPageItem))
					{
						// Clearing the logout row lets it be picked again, since choosing an
						// already selected row raises no event.
						menuPage.Menu.SelectedItem = null;
					}
				};
				Master = menuPage;
				// Selecting the first row navigates to it once, through the handler above.
				menuPage.Menu.SelectedItem = menuPage.Menu.ItemsSource.Cast<MenuItem>().First();
			}
		}

		/// <summary>
		/// Rebuilds the menu and the start page once a customer's branding has been applied, so the
		/// features that its switches turn on show.
		/// </summary>
		public async Task ShowBrandedFeatures()
		{
			// Read before navigation changes anything; a non-empty ModalStack is also required, so
			// there is a page to pop.
			var loginShown = App.ShowingLoginPage && App.Navigation.ModalStack.Count > 0;
			menuPage.LoadItems();
			NavigateTo(menuPage.Menu.ItemsSource.Cast<MenuItem>().First());
			// A login that was on screen before is built again, so it offers what the branding turns on.
			if (loginShown)
			{
				// Popped without animation, and the flag is reset so it matches the now empty
				// modal stack before a fresh login is opened.
				await App.Navigation.PopModalAsync(false);
				App.ShowingLoginPage = false;
				App.OpenLoginPageCommand.Execute(true);
			}
		}

		ICommand _downloadAndApplyCustomerBranding;
		public ICommand DownloadAndApplyCustomBranding
		{
			get
			{
				return _downloadAndApplyCustomerBranding ?? 
					(_downloadAndApplyCustomerBranding = new Command(async () => await DownloadAndApplyCustomBrandingAsync()));
			}
		}

		/// <summary>
		/// Downloads and applies the customer's branding once per start. The flag is set while the
		/// download runs and cleared when it fails, so a failed download is tried again next time;
		/// a customer's bundle, once applied, shows its features.
		/// </summary>
		public async Task DownloadAndApplyCustomBrandingAsync()
		{
			if (!Settings.BrandingLoaded)
			{
				Settings.BrandingLoaded = true;
				Settings.BrandingLoaded = await new BrandingHelpers(global::ALDEFEN.Mobile.Clients.SDS.App.ClientAssembly).DownloadAndApplyBrandingBundle();
				// Menu and start page are rebuilt only when the bundle was applied and customer
				// folders exist.
				if (Settings.BrandingLoaded && BrandingHelpers.CustomerFolders.Any())
					await ShowBrandedFeatures();
			}
		}

		ICommand _applyBaseBranding;
		public ICommand ApplyBaseBranding
		{
			get
			{
				return _applyBaseBranding ?? 
					(_applyBaseBranding = new Command(() =>
							{
								// The flag lives in Settings, so the local branding is applied
								// once and then skipped across restarts until the settings are
								// cleared.
								if (!Settings.BaseBrandingLoaded)
								{
									Settings.BaseBrandingLoaded = true;
									new BrandingHelpers(App.ClientAssembly).ApplyLocalBranding();
								}

						})
					);
			}
		}

		/// <summary>
		/// Opens the login as soon as the view appears.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Screen size is stored on App before the login opens.
			App.ScreenHeight = DeviceInfo.Hardware.ScreenHeight;
			App.ScreenWidth = DeviceInfo.Hardware.ScreenWidth;
			App.OpenLogin(false);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}


		void logout(bool expired)
		{
			if (expired == false)
			{
				IRemoteService remoteService = DependencyService.Get<IRemoteService>();
				if (remoteService != null)
				{
					// Wait blocks this thread until the server logout finishes, before any local
					// state is cleared.
					remoteService.LogoutAsync().Wait();
				}
			}
			else
			{
				// An expired session skips the server call and only drops the token.
				Settings.TokenSettings = string.Empty;
			}

			App.ShowingLoginPage = false;
			App.Authenticated = false;
			// Remember username: only the password goes. Neither option: username, password and
			// token go. Only username and password remembered: everything stays.
			if (Settings.RememberUsernameSettings)
			{
				Settings.PasswordSettings = string.Empty;
			}
			else if (!Settings.RememberUsernameAndPasswordSettings)
			{
				Settings.UsernameSettings = string.Empty;
				Settings.PasswordSettings = string.Empty;
				Settings.TokenSettings = string.Empty;
			}

			App.OpenLoginPageCommand.Execute(true); // Even if the user did not logged out from the menu, any action sets the login to be expired

			// Make sure to notify any changes in case the app is still busy with loading stuff
			var documentProvider = DependencyService.Get<IDocumentProviderService>();
			if (documentProvider != null)
			{
				documentProvider.NotifyChange();
			}
		}

		public void NavigateTo(MenuItem item)
		{
			// Keeps exactly one menu item marked Selected.
			if (previousItem != null)
				previousItem.Selected = false;
			item.Selected = true;
			previousItem = item;

			//handle naviagtion with notification
			Page page = PageForDetail(item);
			// Items without a page (favourites, shares, logout, settings without the feature) keep
			// the current detail, but the menu is still closed.
			if (page != null)
			{
				menuPage.Menu.SelectedItem = item;
				Detail = page;
			}

			//close the menu
			IsPresented = false;
		}
		Page PageForDetail(MenuItem item)
		{
			// Matches the exact runtime type, so a subclass of a listed item falls through to the
			// exception at the end.
			if (item.GetType() == typeof(DataRoomPageItem))
			{
				return new NavigationPage(new MainPage(null))
				{
					BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
					BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor()
				};

			}
			else if (item.GetType() == typeof(UlKeyPageItem))
			{
				return new NavigationPage(new UlKeyPage())
				{
					BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
					BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor()
				};
			}
			else if (item.GetType() == typeof(FavoritesPageItem))
			{
				// No page of its own: the detail stays as it is.
				return null;
			}
			else if (item.GetType() == typeof(ALDEFEN.Mobile.Clients.SDS.Models.Menu.SettingsPageItem))
			{
				// bool.Parse throws unless the branding text reads True or False, in any letter
				// case.
				if(bool.Parse(Branding.Texts.FeatureSDS)){
					return new NavigationPage(new SettingsPage((item as ALDEFEN.Mobile.Clients.SDS.Models.Menu.SettingsPageItem).OpenUploadSync))
					{
						BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
						BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor()
					};
				}
				// Without the SDS feature there is no settings page: the detail stays.
				return null;
			}
			else if (item.GetType() == typeof(LogoutPageItem))
			{
				MessagingCenter.Send(this, "clear_node_list");
				logout(false);
				return null;
			}
			else if(item.GetType() == typeof(SharesPageItem))
			{
				return null;
			}

			else if (item.GetType() == typeof(ValidatePinPageItem))
			{

				// Unlike the other pages, this one is not wrapped in a NavigationPage.
				return new PinValidationPage(PinValidationMode.Validate);
			}
			else if (item.GetType() == typeof(VersionInfoItem))
			{
				return new NavigationPage(new MainPage(null))
				{
					BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
					BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor()
				};
			}
			else if (item.GetType() == typeof(UploadPageItem))
			{
				return new NavigationPage(new UploadPage())
				{
					BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
					BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor()
				};
			}
			// Any menu item type not listed above ends here.
			throw new NotImplementedException("Unknown menu option: " + item.Name);
		}
	}
}
