/*
 * Exposes the platform settings store from the Refractored settings plugin as typed static
 * properties. Each property reads its key with a default and writes through AddOrUpdateValue, with
 * no caching, so every get hits the store and every set persists at once. The key strings are the
 * stored names, and the defaults are what a fresh install or ClearAll yields. ClearAll wipes
 * everything, ClearSessionData only the remembered crypto password, and ResetSyncProperties only
 * the camera upload choices.
 */
using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;

namespace ALDEFEN.Mobile.Helpers
{
	/// <summary>
	/// The app's stored settings (CrossSettings), kept across restarts.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Fetched on every access rather than kept in a field.
		/// </summary>
		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}

		#region Setting Constants
		/// <summary>
		/// These strings are the names under which values persist; changing one leaves the old
		/// value unreachable and the property back at its default.
		/// </summary>
		private const string TokenSettingsKey = "token_key";
		private const string HostUriSettingsKey = "host_uri_key";
		private const string UsernameSettingsKey = "username_key";
		private const string PasswordSettingsKey = "password_key";
		/// <summary>
		/// A separate key from UsernameSettingsKey; the two hold different values.
		/// </summary>
		private const string UsersnameSettingsKey = "users_name_key";
		private const string UsersLastnameSettingsKey = "users_lastname_key";
		private const string AppPinSettingsKey = "app_pin_key";
		private const string LastAppActivityTicksKey = "last_app_activity_ticks_key";
		private const string StoredEncryptionPasswordKey = "stored_encryption_password_key";
		private const string OfflineFoldersKey = "offline_folders_key";
		private const string SyncFolderpathKey = "sync_folder_path_key";
		private const string TmpSyncFolderpathKey = "tmp_sync_folder_path_key";
		private const string AuthenticationTypeKey = "authentication_type_key";
		private const string BrandingServerUrlKey = "branding_server_url_key";
		private const string BrandingProductIdKey = "branding_product_id_key";
		private const string UploadKeyKey = "upload_key_key";
		private const string RememberUsernameSettingsKey = "remember_username_key";
		private const string RememberUsernameAndPasswordSettingsKey = "remember_username_and_password_key";
		private const string DisplayPinOnNextStartupKey = "display_pin_on_next_startup_key";
		private const string EnablePinProtectionSettingsKey = "enable_pin_protection_key";
		private const string EnablePinProtectionCancelSettingsKey = "enable_pin_protection_cancel_key";
		private const string AlwaysRequirePinSettingsKey = "always_require_pin_key";
		private const string UseTouchIdKey = "use_touch_id_key";
		private const string ShowLoginScreenAterResetPinKey = "show_login_screen_after_reset_pin_key";
		private const string BaseBrandingLoadedKey = "base_branding_loaded_key";
		private const string BrandingLoadedKey = "branding_loaded_key";
		private const string EnableUploadSyncKey = "enable_upload_sync_key";
		private const string EnableClientSideCryptoKey = "enable_client_side_crypto_key";
		private const string StoreEncryptionPasswordKey = "store_encryption_password_key";
		private const string SyncFolderIsEncryptedKey = "sync_folder_is_encrypted_key";
		private const string SyncOnWlanOnlyKey = "sync_on_wlan_only_key";
		private const string SyncOnIfChargingOnlyKey = "sync_on_if_charging_only_key";
		private const string NodeTransactionInProgressSettingsKey = "node_transaction_in_progress_key";
		private const string OpenStartPageOnStopSettingsKey = "open_start_page_on_stop_key";
		private const string PinExpirationTimerSettingsKey = "pin_expiration_timer_key";
		private const string SyncPeriodKey = "sync_period_key";
		private const string UploadNodeIdKey = "upload_node_id_key";
		private const string BannerIntervalKey = "banner_interval_key";
		#endregion

		/// <summary>
		/// The login token of the current session; empty when signed out.
		/// </summary>
		public static string TokenSettings
		{
			// Empty by default; logout empties it again for an expired session or when nothing is
			// remembered.
			get { return AppSettings.GetValueOrDefault<string>(TokenSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(TokenSettingsKey, value); }
		}

		/// <summary>
		/// The server address the user typed on the login page.
		/// </summary>
		public static string HostUriSettings
		{
			// RootPage starts the customer branding download only when this is non-blank.
			get { return AppSettings.GetValueOrDefault<string>(HostUriSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(HostUriSettingsKey, value); }
		}

		public static string UsernameSettings
		{
			get { return AppSettings.GetValueOrDefault<string>(UsernameSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(UsernameSettingsKey, value); }
		}

		/// <summary>
		/// Kept only while the user chose to remember username and password.
		/// </summary>
		public static string PasswordSettings
		{
			get { return AppSettings.GetValueOrDefault<string>(PasswordSettingsKey, string.Empty); }
			// logout keeps it only when RememberUsernameSettings is off and
			// RememberUsernameAndPasswordSettings is on.
			set { AppSettings.AddOrUpdateValue<string>(PasswordSettingsKey, value); }
		}

		/// <summary>
		/// The user's first name, shown in the menu when offline.
		/// </summary>
		public static string UsersnameSettings
		{
			get { return AppSettings.GetValueOrDefault<string>(UsersnameSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(UsersnameSettingsKey, value); }
		}

		public static string UsersLastnameSettings
		{
			get { return AppSettings.GetValueOrDefault<string>(UsersLastnameSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(UsersLastnameSettingsKey, value); }
		}

		public static string AppPinSettings
		{
			// Blank means no PIN: the PIN view model then leaves change-PIN mode, and
			// removePinProtection writes it back to empty.
			get { return AppSettings.GetValueOrDefault<string>(AppPinSettingsKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(AppPinSettingsKey, value); }
		}

		/// <summary>
		/// UTC ticks of the last user activity, as text.
		/// </summary>
		public static string LastAppActivityTicks
		{
			// The "0" default keeps long.Parse in the timeout check working before any activity is
			// saved; with ticks 0 and protection on, every validity has long passed, so the
			// session reads as timed out.
			get { return AppSettings.GetValueOrDefault<string>(LastAppActivityTicksKey, "0"); }
			set { AppSettings.AddOrUpdateValue<string>(LastAppActivityTicksKey, value); }
		}

		/// <summary>
		/// The crypto password, kept when StoreEncryptionPassword is on, until the session data is cleared.
		/// </summary>
		public static string StoredEncryptionPassword
		{
			get { return AppSettings.GetValueOrDefault<string>(StoredEncryptionPasswordKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(StoredEncryptionPasswordKey, value); }
		}

		/// <summary>
		/// Ids of the folders kept offline, each in single quotes, e.g. "'12''40'".
		/// </summary>
		public static string OfflineFolders
		{
			get { return AppSettings.GetValueOrDefault<string>(OfflineFoldersKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(OfflineFoldersKey, value); }
		}

		/// <summary>
		/// The camera upload folder's path for display, e.g. "Room->Photos".
		/// </summary>
		public static string SyncFolderpath
		{
			get { return AppSettings.GetValueOrDefault<string>(SyncFolderpathKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(SyncFolderpathKey, value); }
		}

		/// <summary>
		/// The path built while the upload folder is being chosen.
		/// </summary>
		public static string TmpSyncFolderpath
		{
			get { return AppSettings.GetValueOrDefault<string>(TmpSyncFolderpathKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(TmpSyncFolderpathKey, value); }
		}

		/// <summary>
		/// The login method; "sql" is the server's own accounts.
		/// </summary>
		public static string AuthenticationType
		{
			// "sql" applies until another method is stored.
			get { return AppSettings.GetValueOrDefault<string>(AuthenticationTypeKey, "sql"); }
			set { AppSettings.AddOrUpdateValue<string>(AuthenticationTypeKey, value); }
		}

		public static string BrandingServerUrl
		{
			get { return AppSettings.GetValueOrDefault<string>(BrandingServerUrlKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(BrandingServerUrlKey, value); }
		}

		public static string BrandingProductId
		{
			get { return AppSettings.GetValueOrDefault<string>(BrandingProductIdKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(BrandingProductIdKey, value); }
		}

		/// <summary>
		/// The user's own upload key, or "no_item" when the user has none.
		/// </summary>
		public static string UploadKey
		{
			get { return AppSettings.GetValueOrDefault<string>(UploadKeyKey, string.Empty); }
			set { AppSettings.AddOrUpdateValue<string>(UploadKeyKey, value); }
		}

		public static bool RememberUsernameSettings
		{
			// logout checks this before RememberUsernameAndPasswordSettings, so it wins when both
			// are on.
			get { return AppSettings.GetValueOrDefault<bool>(RememberUsernameSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(RememberUsernameSettingsKey, value); }
		}

		public static bool RememberUsernameAndPasswordSettings
		{
			get { return AppSettings.GetValueOrDefault<bool>(RememberUsernameAndPasswordSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(RememberUsernameAndPasswordSettingsKey, value); }
		}

		public static bool DisplayPinOnNextStartup
		{
			get { return AppSettings.GetValueOrDefault<bool>(DisplayPinOnNextStartupKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(DisplayPinOnNextStartupKey, value); }
		}

		public static bool EnablePinProtectionSettings
		{
			// Together with the stored PIN and the timer index, this drives IsAppPinTimedOut and
			// the PIN view model's switch.
			get { return AppSettings.GetValueOrDefault<bool>(EnablePinProtectionSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(EnablePinProtectionSettingsKey, value); }
		}

		public static bool EnablePinProtectionCancelSettings
		{
			get { return AppSettings.GetValueOrDefault<bool>(EnablePinProtectionCancelSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(EnablePinProtectionCancelSettingsKey, value); }
		}

		public static bool AlwaysRequirePinSettings
		{
			// Loaded into the PIN view model only when protection is stored as on.
			get { return AppSettings.GetValueOrDefault<bool>(AlwaysRequirePinSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(AlwaysRequirePinSettingsKey, value); }
		}

		public static bool UseTouchId
		{
			get { return AppSettings.GetValueOrDefault<bool>(UseTouchIdKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(UseTouchIdKey, value); }
		}

		public static bool ShowLoginScreenAterResetPin
		{
			get { return AppSettings.GetValueOrDefault<bool>(ShowLoginScreenAterResetPinKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(ShowLoginScreenAterResetPinKey, value); }
		}

		public static bool BaseBrandingLoaded
		{
			// Once true, ApplyBaseBranding skips applying the local branding.
			get { return AppSettings.GetValueOrDefault<bool>(BaseBrandingLoadedKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(BaseBrandingLoadedKey, value); }
		}

		public static bool BrandingLoaded
		{
			// Set true before the download starts and then replaced by its result, so it is false
			// again after a failed download.
			get { return AppSettings.GetValueOrDefault<bool>(BrandingLoadedKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(BrandingLoadedKey, value); }
		}

		/// <summary>
		/// Camera upload is on.
		/// </summary>
		public static bool EnableUploadSync
		{
			get { return AppSettings.GetValueOrDefault<bool>(EnableUploadSyncKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(EnableUploadSyncKey, value); }
		}

		public static bool EnableClientSideCrypto
		{
			get { return AppSettings.GetValueOrDefault<bool>(EnableClientSideCryptoKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(EnableClientSideCryptoKey, value); }
		}

		public static bool StoreEncryptionPassword
		{
			get { return AppSettings.GetValueOrDefault<bool>(StoreEncryptionPasswordKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(StoreEncryptionPasswordKey, value); }
		}

		public static bool SyncFolderIsEncrypted
		{
			get { return AppSettings.GetValueOrDefault<bool>(SyncFolderIsEncryptedKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(SyncFolderIsEncryptedKey, value); }
		}

		public static bool SyncOnWlanOnly
		{
			get { return AppSettings.GetValueOrDefault<bool>(SyncOnWlanOnlyKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(SyncOnWlanOnlyKey, value); }
		}

		public static bool SyncOnIfChargingOnly
		{
			get { return AppSettings.GetValueOrDefault<bool>(SyncOnIfChargingOnlyKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(SyncOnIfChargingOnlyKey, value); }
		}

		/// <summary>
		/// A copy or move waits to be pasted.
		/// </summary>
		public static bool NodeTransactionInProgressSettings
		{
			get { return AppSettings.GetValueOrDefault<bool>(NodeTransactionInProgressSettingsKey, false); }
			set { AppSettings.AddOrUpdateValue<bool>(NodeTransactionInProgressSettingsKey, value); }
		}

		/// <summary>
		/// Off while an outside picker (camera, gallery) is in front.
		/// </summary>
		public static bool OpenStartPageOnStopSettings
		{
			// Defaults to true, so a fresh install or a cleared store counts as no outside picker
			// in front.
			get { return AppSettings.GetValueOrDefault<bool>(OpenStartPageOnStopSettingsKey, true); }
			set { AppSettings.AddOrUpdateValue<bool>(OpenStartPageOnStopSettingsKey, value); }
		}

		/// <summary>
		/// Index into the PIN validity options.
		/// </summary>
		public static int PinExpirationTimerSettings
		{
			// Default 0 is the first option, 1 minute; values outside 0–4 make the validity lookup
			// throw.
			get { return AppSettings.GetValueOrDefault<int>(PinExpirationTimerSettingsKey, 0); }
			set { AppSettings.AddOrUpdateValue<int>(PinExpirationTimerSettingsKey, value); }
		}

		/// <summary>
		/// Index of the chosen camera upload period.
		/// </summary>
		public static int SyncPeriod
		{
			get { return AppSettings.GetValueOrDefault<int>(SyncPeriodKey, 0); }
			set { AppSettings.AddOrUpdateValue<int>(SyncPeriodKey, value); }
		}

		/// <summary>
		/// The camera upload folder's id; 0 when none is chosen.
		/// </summary>
		public static int UploadNodeId
		{
			get { return AppSettings.GetValueOrDefault<int>(UploadNodeIdKey, 0); }
			set { AppSettings.AddOrUpdateValue<int>(UploadNodeIdKey, value); }
		}

		/// <summary>
		/// Seconds each marketing banner is shown.
		/// </summary>
		public static int BannerInterval
		{
			// 10 seconds until another value is stored.
			get { return AppSettings.GetValueOrDefault<int>(BannerIntervalKey, 10); }
			set { AppSettings.AddOrUpdateValue<int>(BannerIntervalKey, value); }
		}

		/// <summary>
		/// No server is fixed in code: the user types the host on the login page.
		/// </summary>
		public static string HostUriDefault
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Forgets every setting, as after a PIN reset.
		/// </summary>
		public static void ClearAll()
		{
			// Removes every key, so each getter falls back to its default: BannerInterval reads
			// 10, OpenStartPageOnStopSettings reads true and LastAppActivityTicks reads "0".
			AppSettings.Clear();
		}

		/// <summary>
		/// Ends what lasts only until the next start: the remembered crypto password.
		/// </summary>
		public static void ClearSessionData()
		{
			// Only the password text is emptied; StoreEncryptionPassword keeps its value.
			StoredEncryptionPassword = string.Empty;
		}

		/// <summary>
		/// Turns camera upload off and forgets its folder and options.
		/// </summary>
		public static void ResetSyncProperties()
		{
			// Each assignment persists at once; SyncPeriod 0 selects the first period choice.
			EnableUploadSync = false;
			UploadNodeId = 0;
			SyncFolderpath = string.Empty;
			SyncFolderIsEncrypted = false;
			SyncOnWlanOnly = false;
			SyncOnIfChargingOnly = false;
			SyncPeriod = 0;
		}
	}
}
