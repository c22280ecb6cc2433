/*
 * Shows a modal PIN pad whose behaviour depends on the mode given to the constructor: it can
 * unlock the app, turn PIN protection off, change the PIN, or set a first PIN. All input flows
 * through the entry's TextChanged handler into handlePinTextChanged, which compares the typed
 * digits with Settings.AppPinSettings and closes the modal on success. While the page is shown,
 * App.PinViewModel.SuspendAppPinTimer is held true. It is released on disappearing and after some
 * successful paths. In Validate mode, an enabled biometric check fills the entry with the stored
 * PIN, so it passes through the same validation path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin;
using Xamarin.Forms;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
	/// <summary>
	/// <para>You use this class to have the user validate his pin code before
	/// accessing the app. You can also use this class as an edit form for 
	/// changing the pin, house-keeping or any other task related to entering a secret
	/// pin value.</para>
	/// <para>Use the mode parameter to determine the behaviour and layout of this class.</para> 
	/// </summary>
	public class PinValidationPage : DefaultStyledPage
	{
		/// <summary>
		/// Assigned once in the constructor. The Edit and New flows swap its text to prompt for the
		/// next step.
		/// </summary>
		readonly ALDEFENLabel subTitle;
		RoundedEntry pinText;

		/// <summary>
		/// May be null when no implementation is registered; DeviceSupportsBiometricAuthentication
		/// checks for that before any use.
		/// </summary>
		IBiometricServices biometricServices;

		ICommand _cancelEdit;

		/// <summary>
		/// The first of the two entries in Edit and New modes, kept until the repeat entry is
		/// compared with it; empty means no first entry is held yet.
		/// </summary>
		string newPin = string.Empty;
		/// <summary>
		/// Edit mode only: true once the current PIN was accepted, so the next four digits are
		/// taken as the new PIN.
		/// </summary>
		bool validated = false;

		/// <summary>
		/// Picks the subtitle, toolbar and visible controls for the mode. Every mode except
		/// Validate gets a title and a close button wired to cancelEdit.
		/// </summary>
		public PinValidationPage (PinValidationMode mode = PinValidationMode.Validate)
		{
			Mode = mode;

			biometricServices = DependencyService.Get<IBiometricServices> ();

			var subTitleText = string.Empty;
			if (mode == PinValidationMode.New)
				subTitleText = Branding.Texts.NewPinPageTextSubTitle;
			else if (mode == PinValidationMode.Disable)
				subTitleText = Branding.Texts.ValidationPinPageDeactivationTextSubTitle;
            else if (mode == PinValidationMode.Edit)
                subTitleText = Branding.Texts.ValidationPinPageDeactivationTextSubTitle;
			else
				subTitleText = Branding.Texts.ValidationPinPageTextSubTitle;

			if (mode != PinValidationMode.Validate) {
				Title = Branding.Texts.ValidationPinPageTextTitle;

				ToolbarItems.Add (new ToolbarItem () {
					Text = Branding.Texts.ToolbarItemTextClose,
					Icon = "navigation_cancel.png",
					Order = ToolbarItemOrder.Primary,
					Command = cancelEdit
				});
			}

			this.StyleId = "PinValidationPage";

			var title = new ALDEFENLabel () {
				Text = Branding.Texts.ValidationPinPageTextTitle,
				FontSize = Branding.H1,
				TextColor = BrandingExtensions.ColorFromHexColor (Branding.Colors.ButtonColor),
				HorizontalOptions = LayoutOptions.Center,
                IsVisible = mode == PinValidationMode.Validate
			};

			subTitle = new ALDEFENLabel () {
				Text = subTitleText,
				FontSize = Branding.H2,
				TextColor = BrandingExtensions.ColorFromHexColor (Branding.Colors.ButtonColor),
				HorizontalOptions = LayoutOptions.Center
			};

			pinText = new RoundedEntry (
				Branding.Texts.ValidationPinPageTextEntryPlaceholder,
				Branding.Images.ValidationPinPageImageEntryImage,
				true,
				true,
				false,
				Keyboard.Numeric) {
				StyleId = "PinEntry",
				WidthRequest = 300,
				HorizontalOptions = LayoutOptions.Center
			};
			// Each keystroke suspends the app PIN timer before validating, so the lock cannot fire
			// again while the user is typing.
			pinText.Entry.TextChanged += async (sender, e) => {
				App.PinViewModel.SuspendAppPinTimer = true;
				await handlePinTextChanged (sender, e, mode);
			};

			var buttonReset = new Button () {
				BorderRadius = 0,
				BorderWidth = 0,
				Text = Branding.Texts.ValidationPinPageTextReset,
				TextColor = BrandingExtensions.ColorFromHexColor (Branding.Colors.TextColorOnLightBackground),
				HorizontalOptions = LayoutOptions.Center,
				IsVisible = mode == PinValidationMode.Validate || mode == PinValidationMode.Disable || mode == PinValidationMode.Edit
			};

            // A reset needs confirmation. It wipes the settings and the cached files, turns off
            // the PIN prompt on the next start, then closes this modal and opens the login page.
            buttonReset.Clicked += async (sender, e) => {
                var accepted = await DisplayAlert (Branding.Texts.ValidationPinPageTextReset,
                    Branding.Texts.ValidationPinPageTextResetConfirmationText,
				    Branding.Texts.ButtonTextYes,
				    Branding.Texts.ButtonTextNo);
				
				if (accepted)
				{
					Settings.ClearAll ();
					Settings.TokenSettings = string.Empty;
					App.PinViewModel.SuspendAppPinTimer = true;
					
					// log some Analytics information
					Insights.Track("Cleared all settings");
                    
                    // reset the Offline Bookmarks Settings
                    Settings.OfflineFolders = string.Empty;
                    
                    // Clear Cached files
                    IFileStorage fileStorageService = DependencyService.Get<IFileStorage>();
                    await fileStorageService.DeleteAllCachedFiles();
                    
                    // log some Analytics information
                    Insights.Track("Cleared cache");
				
					// Set after the wipe, so that ClearAll does not undo these two flags.
					Settings.DisplayPinOnNextStartup = false;
					Settings.ShowLoginScreenAterResetPin = true;
					await Navigation.PopModalAsync ();
					// A new login page, built from the cleared settings: nothing typed before stays.
					App.OpenLoginPageCommand.Execute (true);
				}
			};

			var buttonStackLayout = new StackLayout () {
				Padding = new Thickness (20, 20),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Orientation = StackOrientation.Vertical,
				Children = {
					title,
					subTitle,
					pinText,
					buttonReset,
				}
			};
			// Phones get tighter spacing than tablets and desktops.
			if (Device.Idiom == TargetIdiom.Phone) {
				buttonStackLayout.Spacing = 20;
			} else {
				buttonStackLayout.Spacing = 50;
			}
			
			// The biometric button is only added when the device, the branding feature flag and
			// the user setting all allow it, which also limits it to Validate mode.
			if (this.UseBiometricAuthenticationForPin) {
				var buttonBiometricAuthentication = new Button () {
					BorderRadius = 0,
					BorderWidth = 0,
					Text = Branding.Texts.ValidationPinUseBiometric,
					TextColor = BrandingExtensions.ColorFromHexColor (Branding.Colors.TextColorOnLightBackground),
					HorizontalOptions = LayoutOptions.Center,
					IsVisible = mode == PinValidationMode.Validate || mode == PinValidationMode.Disable || mode == PinValidationMode.Edit
				};
				
				buttonBiometricAuthentication.Clicked += (sender, e) => this.OnBiometricAuthentication ();
				buttonStackLayout.Children.Add (buttonBiometricAuthentication);
			}
			
			Content = buttonStackLayout;
		}

		/// <summary>
		/// Requires Branding.Texts.FeatureTouchId to be the text "True" or "False" in any letter
		/// case; bool.Parse throws on anything else.
		/// </summary>
		public bool UseBiometricAuthenticationForPin{
			get {
				return DeviceSupportsBiometricAuthentication && Mode == PinValidationMode.Validate && bool.Parse(Branding.Texts.FeatureTouchId) && Settings.UseTouchId;
			}
		}
		public bool DeviceSupportsBiometricAuthentication {
			get {
				return this.biometricServices != null && biometricServices.SupportsFingerprintId ();
			}
		}

		/// <summary>
		/// async void, because it is called from an event handler and from OnAppearing without
		/// awaiting.
		/// </summary>
		async void OnBiometricAuthentication ()
		{

			if (!this.UseBiometricAuthenticationForPin) {
				return;
			}


            var result = await this.biometricServices.AuthenticateFingerprintAsync(Branding.Texts.ValidationPinUseBiometric);
			
			// On success, writing the stored PIN into the entry raises TextChanged, and the
			// Validate branch then matches it and closes the page.
			if (result) {
				pinText.Entry.Text = Settings.AppPinSettings;
			}
		}

		/// <summary>
		/// Marks the PIN as needed on the next startup until a successful path clears the flag, so
		/// leaving the app mid-prompt keeps the lock.
		/// </summary>
		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			App.PinViewModel.SuspendAppPinTimer = true;
			Settings.DisplayPinOnNextStartup = true;
			// The one-second delay before focusing gives the modal time to finish appearing before
			// the keyboard is requested.
			Device.BeginInvokeOnMainThread (async () => {
				await Task.Delay (1000);
				pinText.Entry.Focus ();
			});

			if (this.UseBiometricAuthenticationForPin) {
				this.OnBiometricAuthentication ();
			}

		}

		/// <summary>
		/// Undoes the suspension set in OnAppearing and in the TextChanged handler.
		/// </summary>
		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();

			App.PinViewModel.SuspendAppPinTimer = false;
		}

		/// <summary>
		/// On Android the back button closes the whole app rather than skipping the prompt.
		/// Returning false leaves the default back handling in place.
		/// </summary>
		protected override bool OnBackButtonPressed ()
		{
			Settings.DisplayPinOnNextStartup = true;
			if (Device.OS == TargetPlatform.Android) {
				DependencyService.Get<IAndroidApp> ().Close ();
			}
			return false;
		}

		/// <summary>
		/// Created on first use and cached in _cancelEdit. It closes the modal, flags that the edit
		/// was cancelled, and runs the view model's enable or disable command to match the current
		/// protection setting.
		/// </summary>
		ICommand cancelEdit {
			get {
				return _cancelEdit ?? (_cancelEdit = new Command ((o) =>  {
					if (!Settings.EnablePinProtectionSettings) {
						Settings.EnablePinProtectionSettings = false;
					} else {
						Settings.EnablePinProtectionSettings = true;
					}

					Settings.EnablePinProtectionCancelSettings = true;
					Settings.DisplayPinOnNextStartup = false;
					Navigation.PopModalAsync ();
					if (!Settings.EnablePinProtectionSettings) {
						App.PinViewModel.PinProtectionDisableCommand.Execute (false);
					} else {
						App.PinViewModel.PinProtectionEnableCommand.Execute (false);
					}
			}));
			}
		}

		public PinValidationMode Mode { get; private set; }

		/// <summary>
		/// Runs on every text change, including the changes this method makes itself. Clearing the
		/// entry re-enters it with empty text, which matches no branch that acts.
		/// </summary>
		async Task handlePinTextChanged (object sender, TextChangedEventArgs e, PinValidationMode mode)
		{
			App.PinViewModel.UpdateLastActivity (true);

			var text = ((RoundedEntryBox)sender).Text;
			// Numeric keyboards can offer decimal separators, so these are stripped and written
			// back before any comparison.
			if (text.Contains (",") || text.Contains ("."))
			{
				text = ((RoundedEntryBox)sender).Text.Replace(",", String.Empty).Replace(".", String.Empty);
				((RoundedEntryBox)sender).Text = text;
            }

			if (mode == PinValidationMode.Validate) {
				// Validate checks for a match at every length, but shows an error only at four
				// digits. With stored "1234", typing "12" does nothing, "1234" unlocks, and "1299"
				// shows the wrong-PIN alert and clears the entry.
				if (text.Equals (Settings.AppPinSettings)) {
					((RoundedEntryBox)sender).Text = string.Empty;
					((RoundedEntryBox)sender).Unfocus ();
					Settings.DisplayPinOnNextStartup = false;
					await Navigation.PopModalAsync ();
					App.PinViewModel.SuspendAppPinTimer = false;
				} else if (text.Length == 4) {
					await DisplayAlert (Branding.Texts.EditPinPageTextPinIsWrongTitle, Branding.Texts.EditPinPageTextPinIsWrong, Branding.Texts.ButtonTextOK);
					((RoundedEntryBox)sender).Text = string.Empty;
				}
			} else if (mode == PinValidationMode.Disable) {
				// Disable needs the current PIN. On a match it clears the stored PIN, turns
				// protection off and resets the timer setting to 0.
				if (text.Equals (Settings.AppPinSettings)) {
					Settings.AppPinSettings = string.Empty;
					Settings.DisplayPinOnNextStartup = false;
					Settings.EnablePinProtectionSettings = false;
					Settings.PinExpirationTimerSettings = 0;
					((RoundedEntryBox)sender).Unfocus ();
					await Navigation.PopModalAsync ();
					App.PinViewModel.SuspendAppPinTimer = false;
					// On Android, other pages are told to reload their data through
					// MessagingCenter.
					if (Device.OS == TargetPlatform.Android) {
						MessagingCenter.Send<Page> (this, "Load_Data");
					}
				} else if (text.Length == 4) {
					await DisplayAlert (Branding.Texts.EditPinPageTextPinIsWrongTitle, Branding.Texts.EditPinPageTextPinIsWrong, Branding.Texts.ButtonTextOK);
					((RoundedEntryBox)sender).Text = string.Empty;
				}
			} else if (mode == PinValidationMode.Edit) {
				// Edit works in three steps of four digits: the current PIN, then the new PIN,
				// then the new PIN again.
				if (text.Length == 4) {
					if (!string.IsNullOrWhiteSpace (newPin)) {
						if (newPin == text) {
							Settings.AppPinSettings = text;
							((RoundedEntryBox)sender).Text = string.Empty;
							((RoundedEntryBox)sender).Unfocus ();
							Settings.DisplayPinOnNextStartup = false;
							await Navigation.PopModalAsync ();
						} else {
							// On a mismatch validated stays true, so the next four digits start
							// again as the new PIN, without asking for the current one.
							await DisplayAlert (Branding.Texts.EditPinPageTextPinValidationFailedTitle, Branding.Texts.EditPinPageTextPinValidationFailed, Branding.Texts.ButtonTextOK);
							newPin = string.Empty;
							validated = true;
							((RoundedEntryBox)sender).Text = string.Empty;
							subTitle.Text = Branding.Texts.ValidationPinPageTextSubTitle;
						}
                    } else if(validated) {
						// Second step: holds the new PIN and asks for it again.
						newPin = text;
						((RoundedEntryBox)sender).Text = string.Empty;
						subTitle.Text = Branding.Texts.NewReenterPinPageTextSubTitle;
						validated = false;
					} else {
						// First step: only the current PIN unlocks the change; a wrong one leaves
						// validated false.
						if (text.Equals (Settings.AppPinSettings)) {
							((RoundedEntryBox)sender).Text = string.Empty;
							subTitle.Text = Branding.Texts.ValidationPinPageTextSubTitle;
							validated = true;
						} else { 
							await DisplayAlert (Branding.Texts.EditPinPageTextPinIsWrongTitle, Branding.Texts.EditPinPageTextPinIsWrong, Branding.Texts.ButtonTextOK);
							((RoundedEntryBox)sender).Text = string.Empty;
						}
					}
				}
            } else if (mode == PinValidationMode.New) {
                // New takes four digits, then the same four again. The PIN is saved and protection
                // is enabled only when both entries match; otherwise both are asked for again.
                if (text.Length == 4) {
					if (!string.IsNullOrWhiteSpace (newPin)) {
						if (newPin == text) {
							Settings.AppPinSettings = text;
							((RoundedEntryBox)sender).Text = string.Empty;
							((RoundedEntryBox)sender).Unfocus ();
							Settings.DisplayPinOnNextStartup = false;
							Settings.EnablePinProtectionSettings = true;
							await Navigation.PopModalAsync ();
							App.PinViewModel.SuspendAppPinTimer = false;
							// Takes the first validity option as the default timer. Its index is
							// 0, because IndexOf returns the first occurrence; First throws if the
							// list is empty.
							var defaultValue = App.PinViewModel.GetPinValidityOptions ().First ();
							Settings.PinExpirationTimerSettings = App.PinViewModel.GetPinValidityOptions ().IndexOf (defaultValue);
							App.PinViewModel.TimerValue = defaultValue;
							if (Device.OS == TargetPlatform.Android) {
								MessagingCenter.Send<Page> (this, "Load_Data");
							}
						} else {
							await DisplayAlert (Branding.Texts.EditPinPageTextPinValidationFailedTitle, Branding.Texts.EditPinPageTextPinValidationFailed, Branding.Texts.ButtonTextOK);
							newPin = string.Empty;
							((RoundedEntryBox)sender).Text = string.Empty;
							subTitle.Text = Branding.Texts.NewPinPageTextSubTitle;
						}
					} else {
						newPin = text;
						((RoundedEntryBox)sender).Text = string.Empty;
						subTitle.Text = Branding.Texts.NewReenterPinPageTextSubTitle;
					}
				}
			}
		}
	}
}
