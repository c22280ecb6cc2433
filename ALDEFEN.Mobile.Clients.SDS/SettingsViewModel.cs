/*
 * Backs a settings screen that binds switches, pickers and commands to the persistent Settings
 * store and to branding texts. loadStoredData is the central refresh: it runs when the view
 * appears, when the folder picker appears or disappears, and after the PIN page is pushed, and it
 * copies stored values into the bound properties, whose setters write most values back to
 * Settings. When the view disappears, restoreDefaults turns off PIN protection or upload sync if
 * they were left without a stored PIN or an upload node. The static isFolderPickerOpen flag links
 * the folder picker command to restoreDefaults so that sync settings survive while the picker is
 * open. Upload start and stop commands share the syncIsRunning flag.
 */
using ALDEFEN.Mobile.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ReactiveUI;
using Splat;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;
using ALDEFEN.Mobile.Helpers;
namespace ALDEFEN.Mobile.Clients.SDS
{
    public class SettingsViewModel : BaseViewModel
    {
        #region Fields
        private INavigation _navigation;
        IBackgroundFileSyncService _backgroundFileSyncService;
        private ITransferHelper _transferHelper;
        private readonly IFileStorage _fileStorage;
		/// <summary>
		/// Static, so every instance shares it. Set when the folder picker command runs and cleared
		/// by loadStoredData; while it is set, restoreDefaults leaves the sync settings alone even
		/// though no upload node is stored yet.
		/// </summary>
		private static bool isFolderPickerOpen;
        #endregion

        #region Constructor
        public SettingsViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _backgroundFileSyncService = DependencyService.Get<IBackgroundFileSyncService>();
            _transferHelper = DependencyService.Get<ITransferHelper>();
            _fileStorage = DependencyService.Get<IFileStorage>();
            // Messages from any BaseViewModel drive the switch through its setter, so the
            // stored-setting comparison there decides whether the PIN page opens again.
            MessagingCenter.Subscribe<BaseViewModel>(this, "pinProtectionEnableCommand", obj => {
                PinProtectionEnabled = true;
            });
            MessagingCenter.Subscribe<BaseViewModel>(this, "pinProtectionDisableCommand", obj => {
                PinProtectionEnabled = false;
            });
        }
        #endregion


        #region Properties

		#region Headline Strings
		public string SettingsTitle { get { return Branding.Texts.SettingsPageTitle; } }
        public string Title { get { return Branding.Texts.SettingsSecurityTitle; } }
        #endregion

		#region WLAN & Background sync
		//  sync wifi
		private bool syncOnlyViaWlanOn;
		public bool SyncOnlyViaWlanOn
        {
			get { return syncOnlyViaWlanOn; }
            set
            {
				// Written to Settings before the field changes, so the store is updated even when
				// the value is unchanged.
				Settings.SyncOnWlanOnly = value;
                this.RaiseAndSetIfChanged(ref syncOnlyViaWlanOn, value);
            }
        }

		// sync only if charging
		private bool syncOnlyIfChargingOn;
		public bool SyncOnlyIfChargingOn
        {
			get { return syncOnlyIfChargingOn; }
            set
            {
				Settings.SyncOnIfChargingOnly = value;
                this.RaiseAndSetIfChanged(ref syncOnlyIfChargingOn, value);
            }
        }


        // sync period picker items
		private IList<string> syncPeriodItems;
        /// <summary>
        /// Built once on first read. The order matters: SyncPeriodSelectedIndex and
        /// Settings.SyncPeriod store a position in this list, so 0 selects the five-minute label
        /// and 5 selects the manual label.
        /// </summary>
        public IList<string> SyncPeriodItems
        {
            get
            {
                if (syncPeriodItems == null) {
					syncPeriodItems = new List<string>();
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriod5MinutesLabel);
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriod30MinutesLabel);
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriod60MinutesLabel);
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriod2HoursLabel);
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriod4HoursLabel);
                    syncPeriodItems.Add(Branding.Texts.SettingsPageSyncPeriodManuallyLabel);
                }
				return syncPeriodItems;
            }
        }

		// sync period picker
		private int syncPeriodSelectedIndex;
		public int SyncPeriodSelectedIndex
        {
			get { return syncPeriodSelectedIndex; }
            set
            {
				// Both branches store the same index, so Settings.SyncPeriod receives the value on
				// every set, including from loadStoredData.
				if(Settings.SyncPeriod != value) {
					Settings.SyncPeriod = value;
				}
				else {
					Settings.SyncPeriod = value;
				}
                this.RaiseAndSetIfChanged(ref syncPeriodSelectedIndex, value);
            }
        }

		// sync 
		private bool uploadSyncEnabled;
		public bool UploadSyncEnabled
        {
			get { return uploadSyncEnabled; }
            // Only loadStoredData sets this, from the FeatureUploadSync branding text.
            private set
            {                
                this.RaiseAndSetIfChanged(ref uploadSyncEnabled, value);
            }
        }

		// sync on
		private bool syncIsOn;
		public bool SyncIsOn
        {
			get { return syncIsOn; }
            set
            {
				//sync requires username/password stored
				if (!Settings.RememberUsernameAndPasswordSettings && value) {
					// The field is forced to false and a change is raised, so a switch the user
					// just turned on snaps back. Stored sync settings are reset and an alert is
					// shown; Settings.EnableUploadSync is not written on this path.
					syncIsOn = false;
					this.RaisePropertyChanged(nameof(SyncIsOn));
					resetSyncPropertiesToDefault();
					UserDialogs.Instance.Alert(Branding.Texts.SettingsPageSyncStoreCredentialsRequiredAlertBody, Branding.Texts.SettingsPageSyncStoreCredentialsRequiredAlertTitle, Branding.Texts.ButtonTextOK);
					return;
				}
				Settings.EnableUploadSync = value;
                this.RaiseAndSetIfChanged(ref syncIsOn, value);
            }
        }

		private void resetSyncPropertiesToDefault() {
			Settings.ResetSyncProperties();
		}

		/// <summary>
		/// Reads Settings on every get and raises no change notification of its own.
		/// </summary>
		public bool SyncEnabled { get { return Settings.EnableUploadSync; } }

        public string UploadTitle { get { return Branding.Texts.SettingsPageUploadSectionTitle; } }

		// cache
		public string ClearCacheLabel { get { return Branding.Texts.ClearCacheText; } }
		private bool displayClearCache;
		public bool DisplayClearCache
        {
			get { return displayClearCache; }
            set
            {
                this.RaiseAndSetIfChanged(ref displayClearCache, value);
            }
        }

		#endregion

		#region Crypto settings
		public bool ClientSideCryptoEnabled {
			get {
				return Settings.EnableClientSideCrypto;
			}
		}
		#endregion

		#region General Pin Setup
		public string PinProtectionActivationText {
			get {
				if (PinProtectionEnabled) {
					return Branding.Texts.SettingsPageDisablePinProtectionButtonText;
				}
				else {
					return Branding.Texts.SettingsPageEnablePinProtectionButtonText;
				}
			}
		}
		public string ChangePinText {
			get {
				return Branding.Texts.SettingsPageChangePinButtonText;
			}
		}
		public bool SDSSettingsFeatureEnabled {
			// bool.Parse throws on any text other than a true or false spelling, so the branding
			// value must hold one of those.
			get { return bool.Parse(Branding.Texts.FeatureSDS);	}
		}
		public bool EVRARIXSettingsFeatureEnabled {
			get { return bool.Parse(Branding.Texts.FeatureEVRARIX); }
		}
		#endregion

		#region Max MB per file
		public string MaxMBText {
			get {
				return Branding.Texts.SettingsPageUploadMaxFileSizeLabel;
			}
		}
		public string MaxMBPlaceholder {
			get {
				return Branding.Texts.SettingsPageUploadMaxFileSizePlaceholder;
			}
		}
		private string maxMB;
		public string MaxMB {
			get { return maxMB; }
			set {
				this.RaiseAndSetIfChanged(ref maxMB, value);
			}
		}
		#endregion

		#region Biometric
		private bool canUseTouchId;
		public bool CanUseTouchId {
			get { return canUseTouchId; }
            set
            {
                this.RaiseAndSetIfChanged(ref canUseTouchId, value);
            }
		}
		public string UseTouchIdLabelText {
			get {
				return Branding.Texts.UseTouchId;
			}
		}
		#endregion

		#region Pin protection
		private bool pinProtectionEnabled;
		public bool PinProtectionEnabled {
			get {
				return pinProtectionEnabled;
			}
			set {
				// Stored first: the command below opens the page for the new value.
				this.RaiseAndSetIfChanged(ref pinProtectionEnabled, value);
				//check on cancel setting set
				if (Settings.EnablePinProtectionCancelSettings && !Settings.EnablePinProtectionSettings) {
					Settings.EnablePinProtectionCancelSettings = false;
				}
				else if (Settings.EnablePinProtectionCancelSettings) {
					Settings.EnablePinProtectionCancelSettings = false;
				}
				else {
					// if there is a change, push the page
					if (Settings.EnablePinProtectionSettings != value) {
						EnablePinProtectionCommand.Execute(null);
					}
				}
				// CanUseTouchId and the button text depend on this value, and ChangePinCommand may
				// run only while protection is enabled.
				this.RaisePropertyChanged(nameof(CanUseTouchId));
				this.RaisePropertyChanged(nameof(PinProtectionActivationText));
				((Command)ChangePinCommand).ChangeCanExecute();
			}
		}


		#endregion
		#region Remember Encryption Password
		public string RememberEncryptionPasswordLabel {
			get { return Branding.Texts.SettingsPageRememberEncryptionPassword; }
		}
		private bool rememberCryptoPasswordUntilNextStart;
		public bool RememberCryptoPasswordUntilNextStart {
			get {
				return rememberCryptoPasswordUntilNextStart;
			}
			set {
				// Turning this off also clears the stored encryption password, so it is set to
				// empty on each false assignment, including from loadStoredData.
				Settings.StoreEncryptionPassword = value;
				if (!value) {
					Settings.StoredEncryptionPassword = string.Empty;
				}
				this.RaiseAndSetIfChanged(ref rememberCryptoPasswordUntilNextStart, value);
			}
		}
		#endregion
		#endregion

		#region Pin protection methods
		private ICommand _enablePinProtectionCommand;
		public ICommand EnablePinProtectionCommand {
			get {
				// Created once and cached. PushModalAsync completes once the page is shown, so
				// loadStoredData then sets the switch back to the stored setting until the PIN
				// page changes it.
				return _enablePinProtectionCommand ?? (_enablePinProtectionCommand = new Command(async o => {
					if (PinProtectionEnabled) {//opens new page to enter pin
						await _navigation.PushModalAsync(new NavigationPage(new PinValidationPage(PinValidationMode.New)) { BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(), BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor() });
					}
					else {//refreshes settsings and shows dialog to enter valid pin
						await _navigation.PushModalAsync(new NavigationPage(new PinValidationPage(PinValidationMode.Disable)) { BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(), BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor() });
					}
					loadStoredData();

				}));
			}
		}
        private ICommand _changePinCommand;
		public ICommand ChangePinCommand {
			get
			{
				// The second lambda is the CanExecute check; the PinProtectionEnabled setter calls
				// ChangeCanExecute so the button follows the switch.
				return _changePinCommand ?? (_changePinCommand = new Command(async o =>
				{
					// open new page and enter new pin
					await _navigation.PushModalAsync(new NavigationPage(new PinValidationPage(PinValidationMode.Edit)) { BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(), BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor() });
				}, o => PinProtectionEnabled));
			}
		}
		private bool useTouchId;
        public bool UseTouchId {
			get {
				return useTouchId;
			}
			set {
				// The field is raised before Settings.UseTouchId is written, so loadStoredData
				// forcing false also clears the stored preference.
				this.RaiseAndSetIfChanged(ref useTouchId, value);
				Settings.UseTouchId = value;
			}
		}
        #endregion

        #region Pin Timer
		private ICommand _openPinExpirationPage;
		public ICommand OpenPinExpirationPage
        {
			get
            {
				return _openPinExpirationPage ??
				(_openPinExpirationPage = new Command(async o =>
                {
					// Pushed onto the normal stack, not the modal stack.
					await _navigation.PushAsync(new SettingsPinTimerPage());
                }));
            }
        }
		public ImageSource SettingsArrow => Branding.Images.SettingsArrow.ToBrandingImageSource();
		private string selectedTimerText;
		public string SelectedTimerText {
			get { return selectedTimerText; }
			set {
				this.RaiseAndSetIfChanged(ref selectedTimerText, value);
			}
		}

		/// <summary>
        /// get the text to represent the selected pin validity
        /// </summary>
		private string getFormatedPinValidityTimer() {
			// A timer of zero or less is replaced by the first validity option and written back to
			// App.PinViewModel, so the label never shows an empty duration.
			TimeSpan validity = App.PinViewModel.TimerValue;
			if (validity.TotalSeconds <= 0) {
				validity = App.PinViewModel.GetPinValidityOptions().First();                           
                App.PinViewModel.TimerValue = validity;
			}
			return App.PinViewModel.GetFormattedPinValidity(validity);
		}
		private string timerLabel;
		public string TimerLabel {
			get {
				return timerLabel;
			}
			set {
				this.RaiseAndSetIfChanged(ref timerLabel, value);
			}
		}
        #endregion

        #region Upload folder
		/// <summary>
		/// Starts with the branding label; loadStoredData replaces it with the stored sync folder
		/// path when one exists.
		/// </summary>
		private string uploadFolderLabel = Branding.Texts.SettingsPageUploadFolderLabel;	
        public string SyncOnlyViaWlanLabel { get { return Branding.Texts.SettingsPageEnableSyncForWlanLabel; } }
        public string SyncOnlyIfChargingLabel { get { return Branding.Texts.SettingsPageEnableSyncForChargingLabel; } }
        public string SyncPeriodLabel { get { return Branding.Texts.SettingsPageSyncPeriodLabel; } }
        public string EnableSyncLabel { get { return Branding.Texts.SettingsPageEnableSyncLabel; } }
        public string UploadFolderLabel { get { return uploadFolderLabel; } set
			{
				this.RaiseAndSetIfChanged(ref uploadFolderLabel, value);
			} }

		private string uploadFolderPath;
		public string UploadFolderPath {
			get { return uploadFolderPath; }
			set {
				this.RaiseAndSetIfChanged(ref uploadFolderPath, value);
			}
		}

		private FolderSelectionPage _folderSelectionPage;
        private ICommand _openChoseUploadFolderPage;

		public ICommand OpenChoseUploadFolderPage {
			get {
				return _openChoseUploadFolderPage ?? (_openChoseUploadFolderPage =
                new Command(async o =>
                {
					isFolderPickerOpen = true;
					// The temporary folder path is cleared on each open.
					Settings.TmpSyncFolderpath = String.Empty;
					if (_folderSelectionPage == null) {
						// The picker page is created once and reused; its appearing and
						// disappearing callbacks both run loadStoredData.
						_folderSelectionPage = new FolderSelectionPage(null, new Action(folderPageOnViewDisappearing), new System.Action(folderPageOnViewAppearing));
					}
					// The check guards against pushing the same picker twice, for example on a
					// double tap. The modal stack holds the navigation page around the picker.
					if (!_navigation.ModalStack.Any(page => (page as NavigationPage)?.RootPage == _folderSelectionPage))
                    {
						await _navigation.PushModalAsync(new NavigationPage(_folderSelectionPage) { BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(), BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor() });
                    }
                }));
			}
		}
        #endregion

        #region General methods
        private void loadStoredData()
		{            
			// PinProtectionEnabled is assigned the stored value first, because UseTouchId and
			// CanUseTouchId below depend on it.
			PinProtectionEnabled = Settings.EnablePinProtectionSettings;
			UseTouchId = Settings.UseTouchId;
			if (App.PinValidationPage == null) {
                App.PinValidationPage = new PinValidationPage(PinValidationMode.Validate);
            }
			if (!PinProtectionEnabled) {
				// Touch ID cannot stay on without PIN protection; this also writes false to
				// Settings.UseTouchId.
				UseTouchId = false;
			}
			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
			// biometric use can be enabled only on iOS with PIN protection on and a device that
			// supports it.
			CanUseTouchId = Device.OnPlatform(PinProtectionEnabled && App.PinValidationPage != null &&
                App.PinValidationPage.DeviceSupportsBiometricAuthentication,false,false);
			TimerLabel = Branding.Texts.SettingsPagePinTimerLabelText;
			SelectedTimerText = getFormatedPinValidityTimer();
			RememberCryptoPasswordUntilNextStart = Settings.StoreEncryptionPassword;
			// With sync stored as on but credentials not remembered, the SyncIsOn setter refuses,
			// resets sync properties and shows the alert on each load.
			SyncIsOn = Settings.EnableUploadSync;
			SyncOnlyViaWlanOn = Settings.SyncOnWlanOnly;
			SyncOnlyIfChargingOn = Settings.SyncOnIfChargingOnly;
			// A negative stored period is clamped to 0, the first picker item.
			SyncPeriodSelectedIndex = Settings.SyncPeriod;
			if (SyncPeriodSelectedIndex < 0) {
				SyncPeriodSelectedIndex = 0;
			}
			UploadSyncEnabled = bool.Parse(Branding.Texts.FeatureUploadSync);
            // With sync off, all stored sync details are cleared directly in Settings, leaving the
            // bound switch values as loaded above.
            if (!SyncIsOn)
            {
                Settings.UploadNodeId = 0;
                Settings.SyncFolderpath = string.Empty;
                Settings.SyncOnWlanOnly = false;
				Settings.SyncOnIfChargingOnly = false;
                Settings.SyncPeriod = 0;
            }
			else {
				if (!Settings.RememberUsernameAndPasswordSettings) {					
					// Assigning false goes through the setter and writes Settings.EnableUploadSync
					// as false.
					SyncIsOn = false;
				}
			}

            if (!string.IsNullOrWhiteSpace(Settings.SyncFolderpath))
            {
				UploadFolderLabel = Settings.SyncFolderpath;
            }
            else
            {
                UploadFolderLabel = Branding.Texts.SettingsPageUploadFolderLabel;
			}

			DisplayClearCache = false;
			// Any load after the picker opens, including the picker's own appearing callback,
			// clears the flag.
			if (isFolderPickerOpen)
			{
				isFolderPickerOpen = false;
			}
			try
			{
				// Any parse exception is caught, leaving the clear-cache row hidden.
				if(bool.Parse(Branding.Texts.FeatureOfflineMode))
				{
					DisplayClearCache = true;
				}
			}
			catch (Exception)
			{

			}
		}



		private void folderPageOnViewAppearing() {
			loadStoredData();
		}

		private void folderPageOnViewDisappearing() {
			loadStoredData();
		}


		private ICommand _clearCacheCommand;
		public ICommand ClearCacheCommand
		{
			get
			{
				return _clearCacheCommand ?? (_clearCacheCommand = new Command(async () =>
				{
					// Hides the row and empties the offline folder list before the cached files
					// are deleted.
					DisplayClearCache = false;
					Settings.OfflineFolders = string.Empty;
					await _fileStorage.DeleteAllCachedFiles().
						ConfigureAwait(continueOnCapturedContext: false);
				}));
			}
		}

		#endregion

		#region Visibility methods

		/// <summary>
		/// Called when [view appearing].
		/// </summary>
		public override void OnViewAppearing()
		{
			Log.Track("Start OnViewAppearing SettingsPage");
			// fix Android specific label update
			if (Device.OS == TargetPlatform.Android) {
				// On Android, a Load_Data message from any page refreshes only the timer text,
				// without a full reload.
				MessagingCenter.Subscribe<Page>(this, "Load_Data", page => {
					SelectedTimerText = getFormatedPinValidityTimer();
				});
			}
			loadStoredData();
			Log.Track("End OnViewAppearing SettingsPage");
		}


		/// <summary>
		/// Called when [view disappearing].
		/// </summary>
		public override void OnViewDisappearing()
		{
			Log.Track("Start OnViewDisappearing SettingsPage");
			restoreDefaults();
			Log.Track("End OnViewDisappearing SettingsPage");
		}
		#endregion

		#region Restore defaults
		private void restoreDefaults() {
			// A PIN protection flag with no stored PIN is switched off, for example when the PIN
			// page was left without a PIN being entered.
			if (Settings.EnablePinProtectionSettings && string.IsNullOrWhiteSpace(Settings.AppPinSettings)) {
				Settings.EnablePinProtectionSettings = false;
			}
			// Sync turned on but no upload node chosen counts as unfinished setup and is cleared,
			// unless the folder picker is open, where the node may still be chosen.
			if(Settings.EnableUploadSync && Settings.UploadNodeId == 0 )
			{
				if (!isFolderPickerOpen) {
					Settings.EnableUploadSync = false;
					Settings.SyncFolderpath = string.Empty;
					Settings.SyncOnWlanOnly = false;
					Settings.SyncOnIfChargingOnly = false;
					Settings.SyncPeriod = 0;
				}
			}
		}
		#endregion

		#region Upload
		public string StartSyncLabel { get { return Branding.Texts.SettingsPageUploadStartLabel; } }
		public string StartSyncLabelRestart { get { return Branding.Texts.SettingsPageUploadStartRestartLabel; } }
		private bool _showRestartUploadButton;
		public bool ShowRestartUploadButton {
			get { return _showRestartUploadButton; }
			set { this.RaiseAndSetIfChanged(ref _showRestartUploadButton, value); }
		}
		private ICommand _startSyncCommand;
		public ICommand StartSyncCommand {
			get {
				return _startSyncCommand ?? (_startSyncCommand =
					new Command(async restartUpload => {
						await StartSyncAsync(restartUpload);
					}));
			}
		}
		private ICommand _stopSyncCommand;
		public ICommand StopSyncCommand {
			get {
				return _stopSyncCommand ?? (_stopSyncCommand =
					new Command(async () => {
						// CanExecute is true only while syncIsRunning, which StartSyncAsync sets
						// on iOS; after stopping, the flag is cleared and the button disabled.
						await _transferHelper.StopUploadAsync();
						syncIsRunning = false;
						((Command)StopSyncCommand).ChangeCanExecute();
					},
	            	() => { return syncIsRunning; }));
            }
		}

		private bool syncIsRunning;
        #endregion

        #region Upload methods
		private async Task StartSyncAsync(object restartUpload) {
			if (Device.OS == TargetPlatform.Android) {
				// On Android, the upload service restarts and the toast appears only when a camera
				// upload service is registered with Splat's Locator.
				var cameraUpload = Locator.Current.GetService<ICameraUploadService>();
				if (cameraUpload != null) {
					var uploadService = Locator.Current.GetService<IUploadService>();
					if (uploadService != null) {
						uploadService.RestartUploadService();
					}
					Device.BeginInvokeOnMainThread(() => {
						UserDialogs.Instance.InfoToast(Branding.Texts.SettingsPageSaveSettings, null, 3000);
					});
				}
			}
			else if (Device.OS == TargetPlatform.iOS) {
				if (_transferHelper != null) {
					// The toast is shown whether or not an upload actually starts below.
					Device.BeginInvokeOnMainThread(() => {
						UserDialogs.Instance.InfoToast(Branding.Texts.SettingsPageSaveSettings, null, 3000);
					});
					// Skipped if a transfer is pending or one started here is still running. The
					// busy flags are reset even if UploadFiles throws, and the stop command follows
					// the running flag.
					if (!_transferHelper.IsPending() && !syncIsRunning) {
						syncIsRunning = true;
						((Command)StopSyncCommand).ChangeCanExecute();
						App.UploadPageViewModel.IsBusy = true;
						// Awaited on the UI thread, so the bound flags below change there.
						try {
							await _transferHelper.UploadFiles(true);
						} finally {
							App.UploadPageViewModel.IsBusy = false;
							syncIsRunning = false;
							((Command)StopSyncCommand).ChangeCanExecute();
						}
					}
				}
			}
		}
		#endregion
    }
}
