/*
 * Holds every brandable value of the app as mutable public static fields: image file names, hex
 * colour strings, feature switches kept as text, user-facing texts and a few numeric font sizes.
 * Screens and view models read these fields when they build a view, run a command or show a
 * dialog. For example, the login view model parses the host and login-method switches in its
 * property getters, and the upload-key footer builds its action sheet from the footer texts each
 * time its command runs. A few initializers read another field, and they copy that value only
 * once.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile {
    /// <summary>
    /// Static, process-wide branding table. Every member is a mutable public static, so whatever
    /// writes a value last wins for all screens that read it afterwards. Nothing here locks, so a
    /// value changed while a screen is being built may be picked up partly or not at all.
    /// </summary>
    public static class Branding {
        /// <summary>
        /// Product, Version, Customer, Lang and BrandingServerUrl have no initializer and stay null
        /// until something assigns them. A reader must expect null before that happens.
        /// </summary>
        public static string Product { get; set; }
        public static string Version { get; set; }
        public static string Customer { get; set; }
        public static string Lang { get; set; }
        public static string BrandingServerUrl { get; set; }

        /// <summary>
        /// File names of bundled image resources, resolved by the platform image loader. A name
        /// that does not match a resource in the app package does not fail here; the image is
        /// simply missing when a screen shows it.
        /// </summary>
        public static class Images {
            public static string ProductIconPageLayoutImageInfo = "tabbar_info.png";
            /// <summary>
            /// The brandable-room icon points at the same file as FolderListFileIconInbox. Changing
            /// one field does not change the other, so both must be set if the two icons should
            /// stay alike.
            /// </summary>
            public static string FolderListFileIconBrandableRoom = "folderlist_fileicons_folder_inbox.png";
            public static string FolderListFileIconMarketing = "folderlist_fileicons_folder_marketing.png";
            /// <summary>
            /// Every initializer in Images is a plain literal and none reads another field, so the
            /// order of these declarations does not matter here. The Colors and Texts fields that
            /// copy another field do depend on order.
            /// </summary>
            public static string FolderListFileIconInbox = "folderlist_fileicons_folder_inbox.png";

            /// <summary>
            /// The rounded key icon uses "key.png", while LoginPasswordImage and
            /// ValidationPinPageImageEntryImage use "settings_key.png". These are different files,
            /// so re-branding the key artwork means setting all three fields.
            /// </summary>
            public static string RoundedImageKey = "key.png";
            public static string RoundedImageUser = "account.png";
            public static string TransparentBlackBackground60 = "transparent_60.png";
            public static string RoundedGreenArrow = "round_green_arrow.png";
            public static string RoundedBlueLock = "round_blue_lock.png";

            /// <summary>
            /// This is the only image name in the class without a ".png" extension. Any code that
            /// reads it must resolve it the way the platform expects for a bare resource name.
            /// </summary>
            public static string UlKeyRegistration_Inactive = "action_key_inactive";
            /// <summary>
            /// UlKeyRegistration carries the ".png" extension and its inactive counterpart does
            /// not. Code that switches between the two names cannot build one from the other by
            /// adding or stripping an extension.
            /// </summary>
            public static string UlKeyRegistration = "ul_key_icon_registration.png";

            public static string ValidationPinPageImageEntryImage = "settings_key.png";
            public static string MenuDataRoom = "menu_dataroom.png";

            public static string NavigationImageCancel = "navigation_cancel.png";
            public static string NavigationImageConfirm = "navigation_confirm.png";
            public static string MenuIcon = "drawermenu_navicon.png";
            public static string MenuFavorite = "menu_favorite.png";
            public static string MenuShare = "menu_share.png";
            /// <summary>
            /// UlKeyPageItem's ImageSource getter reads this field and converts it on every read. A
            /// file name assigned after the menu exists therefore shows the next time the menu asks
            /// for the image, not before.
            /// </summary>
            public static string MenuUploadKey = "menu_qrcode.png";
            public static string SettingsPageMenuImage = "menu_settings.png";
            public static string MenuImageAccount = "menu_account.png";
            public static string InfoButtonImage = "initialsettings_info.png";
            public static string MenuLogout = "menu_logout.png";
            public static string TilesView = "tiles_icon.png";

            public static string ButtonImageNew = "navigation_add.png";
            public static string DocumentViewerPageShareButtonImage = "navigation_share.png";

            /// <summary>
            /// Each room icon comes as a plain field and an encrypted twin, for example
            /// FolderListFileIconDataroom and FolderListFileIconDataroomEncrypted. They are
            /// independent strings, so a re-brand must set both fields of a pair to keep them
            /// matching.
            /// </summary>
            public static string FolderListFileIconDataroom = "folderlist_fileicons_dataroom.png";
            public static string FolderListFileIconDataroomEncrypted = "folderlist_fileicons_dataroom_encrypted.png";
            public static string FolderListFileIconSubroom = "folderlist_fileicons_subroom.png";
            public static string FolderListFileIconSubroomEncrypted = "folderlist_fileicons_subroom_encrypted.png";
            /// <summary>
            /// The member name is spelled "Documet". Renaming it breaks every reader that uses this
            /// spelling.
            /// </summary>
            public static string FolderListFileIconDocumet = "folderlist_fileicons_document.png";
            public static string FolderListFileIconFolder = "folderlist_fileicons_folder.png";
            public static string FolderListFileIconImage = "folderlist_fileicons_image.png";
            public static string FolderListFileIconMovie = "folderlist_fileicons_movie.png";
            public static string FolderListFileIconMusic = "folderlist_fileicons_music.png";
            public static string FolderListFileIconFallback = "folderlist_fileicons_fallback.png";
            public static string FolderListFileIconContainer = "folderlist_fileicons_container.png";
            public static string FolderListFileIconExcel = "folderlist_fileicons_excel.png";
            public static string FolderListFileIconWord = "folderlist_fileicons_word.png";
            public static string FolderListFileIconPowerpoint = "folderlist_fileicons_powerpoint.png";
            public static string FolderListFileIconPdf = "folderlist_fileicons_pdf.png";
            public static string FolderListFileIconExe = "folderlist_fileicons_exe.png";

            public static string FolderListAddUser = "folderlist_adduser.png";
            public static string FolderListCopy = "folderlist_copy.png";
            public static string FolderListTrash = "folderlist_trash.png";
            public static string FolderListFavorite = "folderlist_favorite.png";
            public static string FolderListFavoriteActive = "folderlist_favorite_active.png";
            public static string FolderListLink = "folderlist_link.png";
            public static string FolderListSettings = "folderlist_settings.png";

            /// <summary>
            /// The ticked and unticked check-box images are two separate fields. Replacing one file
            /// name without the other leaves the check box with mixed artwork between its two
            /// states.
            /// </summary>
            public static string CustomCheckBoxImageTicked = "settings_checkbox_ticked.png";
            public static string CustomCheckBoxImageUnticked = "settings_checkbox_unticked.png";
            /// <summary>
            /// ToolbarItemImageClose and NavigationImageCancel hold the same file name but are
            /// separate fields. Re-branding one does not re-brand the other.
            /// </summary>
            public static string ToolbarItemImageClose = "navigation_cancel.png";
            public static string RoundedEntryImage = "roundedcontrols_roundedentry.png";

            public static string LoginUserImage = "settings_user.png";
            /// <summary>
            /// LoginPasswordImage and ValidationPinPageImageEntryImage share "settings_key.png",
            /// but each has its own field, so each must be changed on its own.
            /// </summary>
            public static string LoginPasswordImage = "settings_key.png";
            public static string LoginServerImage = "settings_server.png";
            public static string LoginCompanyIcon = "login_company_icon.png";
            public static string SettingsArrow = "settings_arrow.png";
            /// <summary>
            /// SettingsImageConfirm and NavigationImageConfirm point at different files. Changing
            /// the confirm icon in one place does not touch the other.
            /// </summary>
            public static string SettingsImageConfirm = "settings_confirm.png";
        }

        /// <summary>
        /// Colours are kept as hex strings, not Color values. A reader must parse them, and both
        /// the 3-digit short form ("#fff") and the 6-digit form are used. For example, "#fff"
        /// expands to "#ffffff".
        /// </summary>
        public static class Colors {
            public static string TextColorOnDarkBackground = "#fff";
            public static string TextColorOnLightBackground = "#000";
            public static string TextColorHighlight = "#edf2fa";
            public static string TextColorGray = "#cccccc";

            public static string PrimaryColor = "#305c99";
            /// <summary>
            /// OutlineColor and TextColorGray share "#cccccc", and SecondaryColor and
            /// TextColorHighlight share "#edf2fa". Each is a separate literal, so a re-brand of one
            /// leaves its twin unchanged.
            /// </summary>
            public static string OutlineColor = "#cccccc";
            public static string SecondaryColor = "#edf2fa";
            public static string NavigationBarColor = "#305c99";
            /// <summary>
            /// NavigationBarTextColor repeats the "#fff" literal of TextColorOnDarkBackground
            /// instead of reading that field. Changing the light text colour therefore needs both
            /// fields.
            /// </summary>
            public static string NavigationBarTextColor = "#fff";
            /// <summary>
            /// FooterColor copies PrimaryColor once, during static initialization. Assigning
            /// PrimaryColor later does not update FooterColor. This also depends on PrimaryColor
            /// being declared above this line: static field initializers run in textual order, so
            /// moving PrimaryColor below would leave FooterColor null.
            /// </summary>
            public static string FooterColor = PrimaryColor;
            /// <summary>
            /// ButtonColor and NavigationBarColor repeat the PrimaryColor literal rather than
            /// referencing it. A re-brand that changes only PrimaryColor leaves these two at the
            /// old value.
            /// </summary>
            public static string ButtonColor = "#305c99";
            /// <summary>
            /// This value uses upper-case hex digits, while most colours here use lower case, as in
            /// "#305c99". Any parser that reads these fields has to accept both letter cases.
            /// </summary>
            public static string ButtonColorNotConnected = "#D02543";
            /// <summary>
            /// "#FFFFFF" is the 6-digit form of the "#fff" in TextColorOnDarkBackground, so both
            /// are white. They are still separate fields and change independently.
            /// </summary>
            public static string BackgroundColor = "#FFFFFF";
        }

        /// <summary>
        /// Texts mixes feature switches and user-facing strings. The switches are strings, not
        /// bools, so callers must parse them. "true" and "false" parse with bool.Parse in any
        /// letter case, but any other value such as "yes" or an empty string throws.
        /// </summary>
        public static class Texts {
            /* Features*/
            public static string FeaturePhotoQueue = "false";
            /// <summary>
            /// The login view model parses this with bool.Parse on every granted login, after the
            /// token and remember settings are stored. With "true", an account that must change its
            /// username goes to SetNewUsernamePage before any EULA or password step, and
            /// MobileFirstFlow is set. With "false", that same account goes to AcceptEULAPage or
            /// SetNewPasswordPage first when either applies. It reaches SetNewUsernamePage only
            /// when neither applies.
            /// </summary>
            public static string FeatureMobileFirst = "false";
            public static string FeatureLoginPageProductText = "true";
            public static string FeatureLoginPageProductIcon = "true";
            public static string FeatureLoginPageBackgroundImage = "false";
            /// <summary>
            /// LoginViewModel.AuthenticationMethodIsVisible parses this on every read, so reading
            /// it throws when the value is not "true" or "false". Hiding the picker does not remove
            /// the login method. The login still sends the entry at SelectedAuthTypeIndex, which
            /// loading the method list sets from the stored method or to row 0. When no list has
            /// been loaded, it sends "sql".
            /// </summary>
            public static string FeatureAuthenticationTypeVisible = "true";
            /// <summary>
            /// LoginViewModel.HostUriIsVisible parses this on every read. Hiding the host field
            /// does not relax the login's URL check, because HostUrl starts from the stored host
            /// setting. When no host has been stored, login stops at the invalid-URL alert, and
            /// loading methods or opening the password reset stores no host.
            /// </summary>
            public static string FeatureHostVisible = "true";
            public static string FeatureUploadSync = "true";
            public static string FeatureSettings = "true";
            public static string FeatureFooterWithUploadKeyButton = "false";
            public static string FeatureFooterUploadsButton = "false";
            public static string FeatureFooterTakePictureButton = "false";
            public static string FeatureCreateSubroom = "false";
            public static string FeatureRegistration = "false";
            public static string FeatureResetPassword = "false";
            public static string FeatureOfflineMode = "false";
            public static string FeatureTouchId = "false";

            /* Verwaltung der UL Keys */
            public static string FeatureUlKeysOverview = "false";

            public static string FeatureMarketingBanner = "false";

            public static string FeatureShareLink = "true";

            public static string FeatureSDS = "true";
            public static string FeatureEVRARIX = "false";
            public static string FeatureSearchBar = "true";
            public static string FeatureButtonRoundedCorners = "true";

            public static string FeatureDownloadWholeFolder = "false";

            /* Querstreifen */
            public static string FeatureButtonBorder = "true";

            /* Multimedia Integration */
            public static string FeatureMultimediaIntegration = "true";

            /* QuicklinksPage */

            public static string QuicklinksPageEnterUlKey = "Enter UL Key";
            public static string QuicklinksPageScanULKey = "Scann QR Code";
            public static string QuicklinksPageImportFromTemplate = "Import from template";
            public static string QuicklinksPageTitle = "Quicklinks";
            public static string QuicklinksPageNoAccount = "No account?";
            /// <summary>
            /// The footer's enter-key entry opens a prompt built from three fields: this text as
            /// the message, QuicklinksPageEnterUlKeyTitle as the title and
            /// QuicklinksPageEnterUlKeyPlaceholder in the input. Its buttons are ButtonTextOK and
            /// ButtonTextCancel. Only OK passes the typed text on, and then only when it is not
            /// blank or whitespace.
            /// </summary>
            public static string QuicklinksPageEnterUlKeyText = "Please enter your UL Key";
            /// <summary>
            /// The title and the placeholder both read "Enter UL Key", as do
            /// QuicklinksPageEnterUlKey and FooterWithUploadKeyButtonEnterUploadKeyText. Each is
            /// its own field, so one translation does not carry over to the others.
            /// </summary>
            public static string QuicklinksPageEnterUlKeyTitle = "Enter UL Key";
            public static string QuicklinksPageEnterUlKeyPlaceholder = "Enter UL Key";

            /* RegistrationCodePage */

            public static string RegistrationCodePageChooseActivationType = "Choose Activation Type";
            /// <summary>
            /// Composite format with two placeholders, the current step and the total steps. For
            /// example, with 2 and 3 it reads "Register Step 2 / 3". A translation must keep both
            /// {0} and {1}, or string.Format throws or drops a value.
            /// </summary>
            public static string RegistrationCodePageRegistrationStepTitle = "Register Step {0} / {1}";
            public static string RegistrationCodePageScanQRCode = "Scan QR Code";
            public static string RegistrationCodePageEnterQRCode = "Enter Code";
            public static string RegistrationCodePageAlreadyHaveAccount = "Already have an account?";
            public static string RegistrationCodePageEnterQRCodeAlertTitle = "Enter Code";
            public static string RegistrationCodePageEnterQRCodeAlertMessage = "Please enter your code.";
            public static string RegistrationCodePageEnterQRCodeAlertPlaceholder = "Code";

            /* RegistrationCredentialsPage */

            public static string RegistrationCredentialsPagePassword = "Password";
            public static string RegistrationCredentialsPageMail = "Mail";
            public static string RegistrationCredentialsPageName = "Name";
            public static string RegistrationCredentialsPageLastName = "Last Name";
            public static string RegistrationCredentialsPageRegisterButtonText = "Register";

            /* RegistrationInvalid*/

            public static string RegistrationInvalidCredentialsTitle = "Credentials Invalid";
            public static string RegistrationInvalidCredentialsMessage = "Credentials invalid. Please enter valid user credentials";

            public static string RegistrationInvalidMailTitle = "Invalid Mail";
            public static string RegistrationInvalidMailMessage = "Mail invalid. Please enter a valid mail address.";

            public static string RegistrationInvalidPasswordTitle = "Invalid Password";
            public static string RegistrationInvalidPasswordMessage = "Password invalid. Please enter a valid password.";

            public static string RegistrationCantReadQRTitle = "Error";
            public static string RegistrationCantReadQRMessage = "Can't read QR Code";

            /* RemoteErrors from Registration*/
            public static string RemoteErrorRegistrationWrongSalutationTitle = "Invalid Salutation";
            public static string RemoteErrorRegistrationWrongSalutationMessage = "The given Salutation is incorrect.";

            public static string RemoteErrorRegistrationCredentialsMissingTitle = "Missing Credentials";
            public static string RemoteErrorRegistrationCredentialsMissingMessage = "The given credentials are invalid. Please enter valid credentials.";

            public static string RemoteErrorRegistrationInvalidUploadKeyTitle = "Invalid Key";
            public static string RemoteErrorRegistrationInvalidUploadKeyMessage = "The Key is invalid.";

            public static string RemoteErrorRegistrationUploadKeyUsedAlreadyTitle = "Invalid Key";
            public static string RemoteErrorRegistrationUploadKeyUsedAlreadyMessage = "The Key was used already.";

            public static string RemoteErrorRegistrationUserExistsAlreadyTitle = "User Exists";
            public static string RemoteErrorRegistrationUserExistsAlreadyMessage = "A user with this credentials exists already.";

            /// <summary>
            /// The square brackets mark the link spans for the terms and the privacy text. Any
            /// screen that turns those spans into links depends on the brackets staying in place.
            /// </summary>
            public static string RegistrationPublishPageAcceptLicense = "Mit der Registrierung stimmen Sie den [Nutzungsbedingungen] und [Datenschutzrichtlinien] von ALDEFEN Cloudbox to go zu!";
            public static string RegistrationCredentialsPageSalutationPickerTitle = "Salutation";

            /* ResetPasswordPage */

            public static string ResetPasswordPageTitle = "Reset Password";
            public static string ResetPasswordPagePasswordForgotten = "Forgotten your Password?";
            /// <summary>
            /// Shown as one block of description text. It has no placeholders, so it is safe to
            /// pass to string.Format with no arguments, as long as no braces are added.
            /// </summary>
            public static string ResetPasswordPageResetPasswordDescription = "Please enter you mail address or your phone number in the following format 43660xxx, if not actived yet. The password will be reset afterwards and you will receive an email or text message with the new password ahortly.";
            public static string ResetPasswordErrorText = "Please enter correct e-mail address or phone number.";
            public static string ResetPasswordResetButtonText = "Reset password";

            /* Loading*/

            public static string LoadingLabel = "Loading...";

            /* Text*/

            public static string OpenInShareText = "Share";
            public static string OpenInExternalAppText = "Open with external App";
            public static string OfflineModeText = "Offline available";
            /// <summary>
            /// UseTouchId and ValidationPinUseBiometric hold the same text in separate fields, so
            /// each must be translated on its own.
            /// </summary>
            public static string UseTouchId = "Use Touch ID";

            /* Alert*/

            public static string OfflineModeNoCredentialsTitle = "Offline";
            public static string OfflineModeNoCredentialsMessage = "No credentials stored. Please authenticate when you are not offline. If you do this, the offline mode will be available.";
            public static string OfflineServiceMessage = "Server is not responding. Please try again later.";

            public static string OfflineEncryptedFileErrorTitle = "Security";
            public static string OfflineEncryptedFileErrorMessage = "Can't decrypt files in offline mode. Please connect to the Internet.";

            /* FooterWithUploadKeyButton*/

            public static string FooterWithUploadKeyButtonActionSheetTitle = "Upload via:";

            /// <summary>
            /// The footer's upload command builds its action sheet from these texts each time it
            /// runs without a parameter that parses as true. The order is: the title, this entry,
            /// the scan entry, the import entry and ButtonTextClose. The import entry is added only
            /// when FeatureUlKeysOverview parses as true. That bool.Parse runs on every build, so
            /// any other value throws when the sheet is built.
            /// </summary>
            public static string FooterWithUploadKeyButtonEnterUploadKeyText = "Enter UL Key";
            /// <summary>
            /// Choosing this entry opens the scanner. Running the footer command with a parameter
            /// such as "True" opens it directly and skips the sheet. A key that comes back blank or
            /// whitespace is dropped, so nothing uploads and nothing is shown.
            /// </summary>
            public static string FooterWithUploadKeyButtonScanUlKeyQR = "Scan UL Key QR Code";
            /// <summary>
            /// This entry appears only with FeatureUlKeysOverview. Choosing it pushes
            /// UlKeysOverviewPage modally inside a StyledNavigationPage.
            /// QuicklinksPageImportFromTemplate has nearly the same words with a lower-case "t",
            /// but it is a separate field and is branded separately.
            /// </summary>
            public static string FooterWithUploadKeyButtonImportFromTemplate = "Import from Template";

            /* DocumentViewerPage*/

            public static string DocumentViewerPageShareButtonFallbackText = "Open in";

            /// <summary>
            /// An empty string here, not null, so concatenation and Format calls on it do not
            /// throw.
            /// </summary>
            public static string DocumentViewerPageShareMessageText = string.Empty;
            public static string DocumentViewerPageDownloadingProgressText = "Downloading";

            /* SyncPage*/

            public static string UploadPageNoFilesInQueue = "No Files in Queue";

            /* SettingsPage*/

            public static string SettingsPageRememberEncryptionPassword = "Remember Crypto Password";
            public static string SettingsPageChangePinButtonText = "Change PIN";
            public static string SettingsPageEnablePinProtectionButtonText = "Enable PIN protection";
            public static string SettingsPageDisablePinProtectionButtonText = "Disable PIN protection";
            public static string SettingsSecurityTitle = "Security";
            public static string SettingsPageMenuText = "Settings";
            public static string SettingsPageTitle = "Settings";

            public static string SettingsPagePinTimerLabelText = "Lock after";
            /// <summary>
            /// Unlike the four unit labels below it, the no-delay label is fixed text with no {0}.
            /// Passing it a count would not change what it shows.
            /// </summary>
            public static string PinProtectionViewModelTimespanNone = "Imediately";
            /// <summary>
            /// The {0} in each timer label takes the count. For example, 30 gives "30 seconds". Any
            /// translation must keep {0}.
            /// </summary>
            public static string SettingsPagePinTimerSecondsLabelText = "{0} seconds";
            public static string SettingsPagePinTimerMinutesLabelText = "{0} minutes";
            public static string SettingsPagePinTimerHoursLabelText = "{0} hours";
            public static string SettingsPagePinTimerDaysLabelText = "{0} days";

            /* Settings Page  Upload */

            public static string SettingsPageEnableSyncLabel = "Sync my photos/videos";
            public static string SettingsPageEnableSyncForWlanLabel = "Only Wlan";
            public static string SettingsPageEnableSyncForChargingLabel = "Only If Charging";
            public static string SettingsPageSyncPeriodLabel = "Sync Period";
            public static string ClearCacheText = "Clear Cache";
            public static string SettingsPageUploadFolderLabel = "Upload Folder";
            public static string SettingsPageUploadSectionTitle = "Upload";
            public static string SettingsPageUploadStartLabel = "Save settings";
            public static string SettingsPageUploadStartRestartLabel = "Upload manuell startena";
            public static string SettingsPageUploadMaxFileSizeLabel = "Max Filesize in MB";
            public static string SettingsPageUploadMaxFileSizePlaceholder = "Size";
            /// <summary>
            /// These are short labels for the sync-period choices, not numbers to compute with.
            /// "2H", "4H" and "M" do not parse as integers.
            /// </summary>
            public static string SettingsPageSyncPeriod5MinutesLabel = "5";
            public static string SettingsPageSyncPeriod30MinutesLabel = "30";
            public static string SettingsPageSyncPeriod60MinutesLabel = "60";
            public static string SettingsPageSyncPeriod2HoursLabel = "2H";
            public static string SettingsPageSyncPeriod4HoursLabel = "4H";
            public static string SettingsPageSyncPeriodManuallyLabel = "M";

            /* SyncPage*/

            public static string SettingsPageSyncStoreCredentialsRequiredAlertBody = "To enable this feature, you have to store your username and password at login";
            /// <summary>
            /// The "store your username and password at login" wording matches the login's
            /// "Remember Username &amp; Password" option. Only with that option does the login keep
            /// the password; otherwise it writes an empty string in its place.
            /// </summary>
            public static string SettingsPageSyncStoreCredentialsRequiredAlertTitle = "Action denied";

            public static string SettingsPageSaveSettings = "Save Settings";

        /* UploadStatsView*/

        public static string UploadStatsTotalNumberAssets = "Total number of assets (estimated)";
        public static string UploadStatsTotalNumberAssetsUploaded = "Number of uploaded assets";
        public static string UploadStatsCurrentQueueSize = "Current size of upload queue";
        public static string UploadStatsNumberTasks = "Current number of upload tasks";
        public static string UploadStatsHeaderStatus = "Status";
        public static string UploadStatsHeaderAssets = "Assets";
        public static string UploadStatsHeaderQueue = "Queue";
        public static string UploadStatsCurrentActivity = "Activity";
        public static string UploadStatsBandwidth = "Bandwidth";
        public static string UploadStatsStatus_Idle = "Idle";
        public static string UploadStatsStatus_ScanningAssets = "Scanning local assets";
        public static string UploadStatsStatus_CreatingUploadTasks = "Creating upload tasks";
        public static string UploadStatsStatus_PerformingUpload = "Performing upload";
        public static string MenuUploadText = "Uploads";
        /// <summary>
        /// UlKeyPageItem uses this text as both its Name and its DisplayText, so changing it
        /// renames the menu item's Name as well as its visible label. MenuUploadText above is a
        /// different entry.
        /// </summary>
        public static string MenuUploadKeyText = "My UL Key";

        /* SyncPage*/

        public static string UploadPageTitle = "Uploads";
        public static string UploadPageEnablePromptTitle = "Activate Upload Sync?";
        public static string UploadPageEnablePromptMessage = "This page is to display uploads that are done by upload sync. Whould you like to go to settings page and activate this feature?";
        /// <summary>
        /// {0} receives the imported file name, and the quotes around it are part of the text. The
        /// same holds for the other '{0}' import strings below.
        /// </summary>
        public static string ImportInstructions = "You imported '{0}' from another app. If you want to upload the file, click OK, navigate to the destination folder and press the upload button. Alternatively, you can delete the imported file now.";

        public static string ImportProgressUploadingText = "Uploading '{0}'";
        public static string ImportUploadFile = "Upload '{0}'";
        public static string ImportButtonImport = "Import";
        public static string ImportButtonDelete = "Delete";

        /* SharePage*/

        public static string NoItemsInFolder = "No Items";
        public static string NavigationTextSearchPlaceholder = "Search";

        /* MainPage*/

        public static string MainPageAlertDeleteSyncFolderTitle = "Delete";
        public static string MainPageAlertDeleteSyncFolderMessage = "Are you sure, that you want to delete your sync room? All Contained files will be deleted and no files will be synced.";
        public static string MenuDataRoomText = "Data Rooms";

        public static string MainPageTextAlertHintItemNotFound = "Could not find Item please try again after refresh.";
        public static string MainPageTitleAlertHintItemNotFound = "No item found";
        /// <summary>
        /// MainPageTextRootLevelTitle and MenuDataRoomText both read "Data Rooms" but are separate
        /// fields.
        /// </summary>
        public static string MainPageTextRootLevelTitle = "Data Rooms";
        public static string MainPageTextActionCopyMoveTitle = "Copy/Move";
        public static string MainPageTextActionDetailTitle = "Detail";
        public static string MainPageTextActionLinkTitle = "Link";
        public static string MainPageNodeActionSheetTitle = "Node Action:";

        /* MainPageTileView*/

        public static string AddFolderCommandTextTitle = "What do you want to create?";
        public static string AddFolderCommandTextRoom = "Create Room";
        public static string AddFolderCommandTextFolder = "Create Folder";
        public static string AddFolderCommandTextHint = "Please enter the name.";
        public static string MainPageTextActionDeleteTitle = "Delete";

        /* CameraViewModel*/

        /* Progress*/

        public static string CameraViewModelProgressUploadingText = "Uploading";

        /* Camera*/

        public static string CameraViewModelImportPictureCommandTextCamera = "Take Picture";
        public static string CameraViewModelImportVideoCommandTextCamera = "Take Video";
        public static string CameraViewModelImportPictureCommandTextPhotoGallery = "Select image from gallery";
        public static string CameraViewModelImportPictureCommandTextVideoGallery = "Select video from gallery";
        public static string MainPageTextActionMoreTitle = "More";
        public static string FileOperationsAlertTitle = "File Operations";

        /// <summary>
        /// {0} takes the kind of node to create. For example, with CreateRoom it reads "Create
        /// Room".
        /// </summary>
        public static string CreateNodeMessage = "Create {0}";
        public static string CreateNodeTitle = "Create";
        /// <summary>
        /// CreateRoom and CreateFolder fill the {0} of CreateNodeMessage; for example, CreateFolder
        /// gives "Create Folder". AddFolderCommandTextRoom and AddFolderCommandTextFolder hold the
        /// same wording as whole strings. A translation must update both sets to keep them alike.
        /// </summary>
        public static string CreateRoom = "Room";
        public static string CreateFolder = "Folder";

        /* DetailPageView*/

        public static string DetailPageTextDescriptionTitle = "Description";
        public static string DetailPageTextDescriptionPlaceholder = "Enter your description here.";
        public static string DetailPageTextSaveButton = "Save";
        public static string DetailPageTextFileMimeTypeChanged = "You can't change the file ending";
        public static string DetailPageTextFileMimeTypeChangedTitle = string.Empty;

        /* CreateSharePageView*/

        public static string CreateSharePageTextTitle = "Share file";
        public static string CreateSharePageTextCreateButton = "Create";
        public static string CreateSharePageTextExpirationDate = "Expiration Date";
        public static string CreateSharePageTextPasswordPlaceholder = "Password";
        public static string CreateSharePageTextUsePassword = "Use Password for Download";
        public static string CreateSharePageTextNotifyOnDownload = "Notify on Download";
        public static string CreateSharePageTextMailRecipients = "Email";
        public static string CreateSharePageTextSendMail = "Send Link by mail?";

        /* PinProtection*/

        /* NewPinPage*/

        public static string NewPinPageTextSubTitle = "Enter a new Pincode";

        /* ValidatePage*/

        public static string ValidationPinPageDeactivationTextSubTitle = "Enter old Pin";
        public static string ValidationPinPageTextSubTitle = "Enter Pincode";
        public static string ValidationPinPageTextTitle = "APP-PIN";
        public static string ValidationPinPageTextEntryPlaceholder = "enter PIN";

        public static string ValidationPinPageTextReset = "Reset PIN";
        public static string ValidationPinPageTextResetConfirmationText = "Are you sure? All local data will be deleted";

        /* EditPinPage*/

        public static string EditPinPageTextPinIsWrong = "You entered a wrong Pin.";
        public static string EditPinPageTextPinIsWrongTitle = "PIN invalid";
        public static string EditPinPageTextPinValidationFailed = "PINS not the same";
        public static string EditPinPageTextPinValidationFailedTitle = "PIN invalid";

        /* NewReeterPinPage*/

        public static string NewReenterPinPageTextSubTitle = "Reenter Pincode";

        /* Pin Entry*/

        public static string ValidationPinUseBiometric = "Use Touch ID";
        public static string ValidationPinBiometricReason = "Unlock the app";

        /// <summary>
        /// This is the download-size limit in bytes, stored as text, so callers must parse it.
        /// 104857600 = 100 × 1024 × 1024, which is the "100 MB" named in AlertTextContinueDownload.
        /// Change both together. The value fits in an int; a limit above 2147483647 would need long
        /// parsing.
        /// </summary>
        public static string MaxDownloadFileSize = "104857600";

        /* LargeFileHelper*/

        public static string AlertTextContinueDownload = "Would you like to continue download? It's size is over 100 MB";
        public static string AlertTitleContinueDownload = "Large File!";

        /*Insufficient Rights*/

        public static string RemoteErrorNoPermissionToCreateFolderMessage = "You are not permitted to create a folder.";
        public static string RemoteErrorNoPermissionToCreateFolderTitle = "No Permission";
        public static string RemoteErrorNoPermissionToCreateRoomMessage = "You are not permitted to create a room.";
        public static string RemoteErrorNoPermissionToCreateRoomTitle = "No Permission";

        /*BackgroundUploadManager*/

        public static string BackgroundUploadNotificationUploadedFiles = "Data Space: {0} files uploaded in background.";
        public static string BackgroundUploadNotificationAlreadyUpToDate = "Files already are up to date";

        /*FileTransferHelper*/

        public static string FileTransferHelperNotificationTextStartUpload = "Started Upload of {0} files.";
        /// <summary>
        /// Both FileTransferHelper texts take a file count in {0}. With 3, the start text reads
        /// "Started Upload of 3 files.". A translation must keep the placeholder in each.
        /// </summary>
        public static string FileTransferHelperNotificationTextFinishedUpload = "Sucessfully uploaded {0} files";

        public static string AlertTextDisabledTitle = "Pin Protection Disabled";
        public static string AlertTextDisabledMessage = string.Empty;

        public static string ToolbarItemTextClose = "Close";
        public static string ButtonTextNotConnected = "No Internet...";

        /* Alert*/

        public static string AlertTextNewPinMissmatchText = "The new pin is empty or they are not equal";
        public static string AlertTextNewPinMissmatchTitle = "New PIN not valid";
        public static string AlertTextNewPinMatchesOldPinText = "The new pin matches the old pin.";
        public static string AlertTextNewPinMatchesOldPinTitle = "New PIN invalid";
        public static string AlertTextOldPinNotValidTitle = "Old PIN invalid";
        public static string AlertTextOldPinNotValidText = "You did not enter your old PIN correct.";
        public static string AlertTextEnterOldPinForDisableProtectionText = "Please enter your old pin to 'Old Pin' to deactivate pin";
        public static string AlertTextEnterOldPinForDisableProtectionTitle = "Enter Old Pin";

        public static string AlertTitleCantOpenExternalApp = "Error";
        public static string AlertTextCantOpenExternalApp = "Failed to open file in external app. Please contact support.";

        /// <summary>
        /// The 4 to 8 digit range is only stated in text here. Code that enforces the PIN length
        /// must use the same range, and PinHint repeats it as well.
        /// </summary>
        public static string PinToShortText = "Pin must be between 4 and 8 digits";
        public static string PinInvalidTitle = "Pin invalid";

        /// <summary>
        /// This is the only button of every alert the login view model raises through its Alert
        /// helper. It is also the confirm button of the UL key prompt, so changing it changes both.
        /// </summary>
        public static string ButtonTextOK = "OK";
        /// <summary>
        /// This is the cancel button of the UL key prompt. Choosing it leaves the prompt result's
        /// Ok false, so no key is used.
        /// </summary>
        public static string ButtonTextCancel = "Cancel";
        /// <summary>
        /// It is added last to the footer action sheet with no action attached, so choosing it only
        /// closes the sheet. ToolbarItemTextClose and AlertClosePageTitle hold the same word in
        /// separate fields.
        /// </summary>
        public static string ButtonTextClose = "Close";
        public static string ButtonTextYes = "Yes";
        public static string ButtonTextNo = "No";

        /* Texts*/

        public static string ButtonTextNew = "New";
        public static string ButtonTextMove = "Move";
        public static string ButtonTextCopy = "Copy";
        public static string ButtonTextSave = "Save";
        public static string TimerExpirationTimeText = "PIN Expiration Time";
        public static string ReenterPinPlaceholder = "PIN wiederholen";
        public static string NewPinPlaceholder = "PIN";
        public static string CurrentPinPlaceholder = "Old PIN";
        public static string PinHint = "Please choose a pin with at least  4 to 8 digits.";
        public static string UsePinText = "Use App PIN";

        /// <summary>
        /// AlertConflictTitle and RemoteErrorCopyConflictTextTitle both read "Conflict", and their
        /// messages are worded almost the same. They are independent fields.
        /// </summary>
        public static string AlertConflictTitle = "Conflict";

        public static string AlertTitleSuccess = "Success";
        public static string AlertMessageSuccessStored = "Stored";

        public static string AlertClosePageTitle = "Close";
        public static string AlertDiscardChangesMessage = "Don't save Changes?";

        public static string AlertConflictMessage = "Item already exist";

        public static string AlertTextErrorTitle = "Error";
        public static string AlertTextPasswordNotSecure = "Please enter a secure password";
        public static string AlertTextNotImplemented = "Not Implemented";

        /// <summary>
        /// "Delete" also appears in MainPageAlertDeleteSyncFolderTitle,
        /// MainPageTextActionDeleteTitle and ImportButtonDelete. Each is a separate field.
        /// </summary>
        public static string AlertTitleDeletionConfirmation = "Delete";
        /// <summary>
        /// {0} takes the name of the item to be deleted.
        /// </summary>
        public static string AlertTextDeletionConfirmation = "Are you sure that you want to delete {0}?";

        /* MenuPage*/

        public static string MenuText = "Menu";

        /* UlKeyPage*/

        public static string NoUlKey = "No UL Key for your account";
        public static string UlKeyDescription = "Let a friend scan this code to receive a file.";

        /* NodeListCell*/

        public static string NodeListFirstDetailText = "Changed:";
        /// <summary>
        /// The leading " - " is a separator, joined to text placed in front of it. The singular
        /// form is fixed text; only the plural form takes the count in {0}.
        /// </summary>
        public static string NodeListSecondDetailFileCountTextSingular = " - 1 Node";
        public static string NodeListSecondDetailFileCountTextPlural = " - {0} Nodes";
        /// <summary>
        /// The trailing space separates this label from the value appended after it, unlike
        /// NodeListFirstDetailText, which has none.
        /// </summary>
        public static string NodeListSecondDetailChangedText = "Changed: ";

        /* CameraViewModel*/

        public static string CameraViewModelImportPictureCommandTextTitle = "Import From";

        /* Items*/

        public static string CameraViewModelTextGalleryTitle = "Gallery";
        public static string CameraViewModelTextPhotoGalleryError = "Photo Gallery is unavailable";
        public static string CameraViewModelTextVideoGalleryError = "Video Gallery is unavailable";
        public static string CameraViewModelTextCameraTitle = "Camera";
        public static string CameraViewModelTextCameraError = "Camera is unavailable";

        public static string ShareMailSubject = "A Share was created for you";
        public static string ShareMailBody = "Hello, a Secure Data Space download link was created for you";

        /* LoginPage*/

        public static string LoginPageTextAuthTypesLabel = "Auth Type";

        /* AuthenticationType*/

        public static string LoginPageAuthTypeSql = "Mail Address";
        /// <summary>
        /// The login picker shows LoginPageAuthTypeSql for the key "sql", this text for
        /// "active_directory" and LoginPageAuthTypeActiveRadius for "radius". Any other key shows
        /// the text the server sent with it. Only the label is brandable: the setting stores the
        /// key, so renaming a label leaves a stored login method intact.
        /// </summary>
        public static string LoginPageAuthTypeActiveDirectory = "Active Directory";
        /// <summary>
        /// Rows appear in the order the host's resources list them, and the stored key list follows
        /// that same order. For a host offering "sql" then "radius", the rows read "Mail Address"
        /// then "Radius", and picking row 1 stores "radius".
        /// </summary>
        public static string LoginPageAuthTypeActiveRadius = "Radius";

        /* ValidationLogCommand*/

        public static string AlertTextInvalidUrl = "Please enter a valid URL";
        /// <summary>
        /// The invalid-URL pair is shown when the host field is blank or GetValidHostUrl does not
        /// yield an absolute URI. Login checks the host, then the username, then the password, and
        /// stops at the first failure, so each attempt shows at most one of these alerts. The
        /// helper passes the text first and the title second.
        /// </summary>
        public static string AlertTitleInvalidUrl = "URL invalid";

        /// <summary>
        /// AlertTextCantConnectServer and AlertTitleCantConnectServer carry identical text, so the
        /// alert repeats the same words as title and body.
        /// </summary>
        public static string AlertTextCantConnectServer = "Can't connect to the server";
        public static string AlertTitleCantConnectServer = "Can't connect to the server";

        /// <summary>
        /// This appears when the password is empty or only whitespace, and only after the host and
        /// username checks pass. A password of spaces is refused before any request is made.
        /// </summary>
        public static string AlertTextPasswordEmpty = "Please enter password";
        public static string AlertTitlePasswordEmpty = "Password";

        /// <summary>
        /// The username check runs second, between the URL and password checks, and treats
        /// whitespace-only input as empty.
        /// </summary>
        public static string AlertTextEmptyUsername = "Please enter username";
        public static string AlertTitleEmptyUsername = "Username";

        public static string LoginPageTextTitle = "Login";
        public static string LoginPageTextPasswordEntryPlaceholder = "Password";
        public static string LoginPageTextUsernameEntryPlaceholder = "Username";
        public static string LoginPageTextPasswordForgotten = "Password forgotten?";
        public static string LoginPageTextCreateAccountButtonText = "Create Account";
        public static string LoginProductTitle = "ALDEFEN Secure Data Space";
        public static string LoginProductSubTitle = "Store, share and receive data high secure";
        /// <summary>
        /// These two options control what login saves. The username is saved on every granted
        /// login. The password is saved only with the username-and-password option; otherwise an
        /// empty string is written. When the page opens again, the username is loaded only if
        /// either option was set, and the password only if the second one was.
        /// </summary>
        public static string LoginPageTextRememberUsername = "Remember Username";
        public static string LoginPageTextRememberCredentials = "Remember Username & Password";
        public static string LoginPageTextHostEntryPlaceholder = "Host URL";
        public static string ButtonTextLogin = "Login";
        /// <summary>
        /// Before the reset page opens, the typed host is stored and the remote service is
        /// initialized, but only when the host parses as a URL. A blank or unparseable host still
        /// opens the page, with whatever host was stored earlier.
        /// </summary>
        public static string ButtonTextForgotPassword = "Forgotten you password?";

        /* SetNewUsernamePage*/

        public static string SetNewUsernameTextUsernameEntryPlaceholder = "New username";
        public static string SetNewUsernameTextUsernameConfirmEntryPlaceholder = "Confirm new username";
        public static string SetNewUsernameAgreeText = "I agree to the";
        public static string SetNewUsernameEULAText = "End User License Agreement";
        public static string SetNewUsernameNextButtonText = "NEXT";
        /// <summary>
        /// Login reaches SetNewUsernamePage in two ways. It goes there first when
        /// FeatureMobileFirst is "true" and the account must change its username. It also goes
        /// there last, after the EULA and password checks, when only the username change is
        /// pending.
        /// </summary>
        public static string SetNewUsernameMainText = "First, you have to change your username. Replace your phone number by your valid email address. Second, you have to access the EULA";
        public static string SetNewUsernameScreenTitleText = "New Username / Accept EULA";

        /* SetNewPasswordPage*/

        public static string SetNewPasswordTextEnterUsernamePlaceholder = "Enter username";
        public static string SetNewPasswordTextPasswordEntryPlaceholder = "New password";
        public static string SetNewPasswordTextConfirmPasswordEntryPlaceholder = "Confirm new password";
        /// <summary>
        /// Login pushes SetNewPasswordPage when the account must change its password and neither
        /// the mobile-first username step nor the EULA step came first. The token and remember
        /// settings are already stored by then.
        /// </summary>
        public static string SetNewPasswordMainText = "To ensure you with a maximum security, you have to assign a new password.";
        public static string SetNewPasswordTextScreenTitle = "Assign new password";
        public static string SetNewPasswordTextChangePassword = "CHANGE PASSWORD";

        /* AcceptEULAPage*/

        public static string AcceptEULATextScreenTitle = "End User License Agreement";
        /// <summary>
        /// The EULA page opens straight after login when the account must accept the EULA and the
        /// mobile-first username step was not taken. It comes before any password or username
        /// change.
        /// </summary>
        public static string AcceptEULATextButton = "ACCEPT EULA";
        public static string AcceptEULAMainText = "test";

        /* Valid share create response cannot be empty.*/

        public static string RemoteErrorInvalidMailRecipientsTextMessage = "Mail recipients can't be empty if you want to get a notification on shared file was downloaded";
        public static string RemoteErrorInvalidMailRecipientsTextTitle = "Mail empty";

        /* Valid share create response cannot be empty.*/

        public static string RemoteErrorInvalidPasswordTextMessage = "Password can't be empty if you want to use it to protect the download link.";
        public static string RemoteErrorInvalidPasswordTextTitle = "Password empty";

        public static string RemoteErrorInvalidExpirationDateTextTitle = "Expiration date invalid";
        public static string RemoteErrorInvalidExpirationDateTextMessage = "The expiration date could not be in the past";

        public static string AlertCopiedToClipboardTitle = "Copied to clipboard";
        public static string CreateSharePageTextAlertInvalidRecipientMail = "Invalid Recipient Mail Address";
        public static string CreateSharePageTitleAlertInvalidRecipientMail = "Invalid Mail";

        /* RemoteErrorMessageHelper*/

        public static string RemoteErrorInvalidCredentialsTextTitle = "Invalid Credentials";
        /// <summary>
        /// This pair is shown when the token comes back null or blank. It is also shown when
        /// requesting the token throws: the exception's message is only logged, then this alert
        /// appears. A connection failure during login therefore shows these texts, not the
        /// connection texts further down.
        /// </summary>
        public static string RemoteErrorInvalidCredentialsTextMessage = "Please check if you entered the right username and password.";
        /// <summary>
        /// The three locked-account reasons share the title "Account is locked" in three separate
        /// fields; only their messages tell them apart.
        /// </summary>
        public static string RemoteErrorAccountIsLockedByAdminTextTitle = "Account is locked";
        public static string RemoteErrorAccountIsLockedByAdminTextMessage = "Your account was locked by admin.";
        public static string RemoteErrorAccountIsLockedByExpirationTextTitle = "Account is locked";
        public static string RemoteErrorAccountIsLockedByExpirationTextMessage = "Your account is expired.";
        public static string RemoteErrorAccountIsLockedByToManyWrongLoginsTextTitle = "Account is locked";
        public static string RemoteErrorAccountIsLockedByToManyWrongLoginsTextMessage = "Your account was locked in result of to many invalid login attempts.";
        public static string RemoteErrorCantPasteHereMessage = "File can't be pasted here. Maybe you have not write permission for this room.";
        public static string RemoteErrorCantPasteHereTitle = "Paste impossible";

        public static string RemoteErrorSessionExpiredTextTitle = "Session Expired";
        public static string RemoteErrorSessionExpiredTextMessage = "Your Session Expired. Please authenticate again";
        public static string RemoteGeneralErrorTextMessage = "Something went wrong. Please try again later.";
        public static string LoadItemsFailure = "Loading failed";
        public static string RemoteErrorCopyConflictTextTitle = "Conflict";
        public static string RemoteErrorCopyConflictTextMessage = "Item already exists";

        /* CryptoHelper*/

        public static string CryptoRequestPasswordMessage = "Enter your encryption password.";
        public static string CryptoRequestPasswordTitle = "Encryption Password";

        /// <summary>
        /// Both encrypted-copy errors use the title "Copy failed" in separate fields; the messages
        /// give the direction of the copy.
        /// </summary>
        public static string RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextTitle = "Copy failed";
        public static string RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextMessage = "Can not copy file from encrypted room to non encrypted room";
        public static string RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle = "Copy failed";
        public static string RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage = "Can not copy file from non encrypted room to encrypted room";

        public static string RemoteErrorPreconfigurationNeccessaryTextTitle = "Preconfiguration neccessary";
        /// <summary>
        /// One title field, RemoteErrorPreconfigurationNeccessaryTextTitle, serves both the EULA
        /// and the password preconfiguration messages below it.
        /// </summary>
        public static string RemoteErrorEulaPreconfigurationNeccessaryTextMessage = "Please login the webpage and accept the EULA.";
        public static string RemoteErrorPasswordPreconfigurationNeccessaryTextMessage = "Please login the webpage and change your password.";

        public static string RemoteErrorConnectionProblemsTextTitle = "Connection";
        public static string RemoteErrorConnectionProblemsTextMessage = "Can't connect to the server. Please check if your device is connected to the internet";
        public static string RemoteErrorNoFreeStorageTextTitle = "Exceeded free storage";
        /// <summary>
        /// The title and the message of the storage error hold identical text, so that alert shows
        /// the same words twice.
        /// </summary>
        public static string RemoteErrorNoFreeStorageTextMessage = "Exceeded free storage";
        public static string RemoteErrorCantDownloadFileTextTitle = "Download failed";
        public static string RemoteErrorCantDownloadFileTextMessage = "Could not download file.";
        public static string RemoteErrorCantDownloadFileHashesNotSameMessage = "File could not be downloaded. Maybe it's damaged.";
        public static string RemoteErrorUploadFailedTextTitle = "Upload failed";
        public static string RemoteErrorUploadFailedTextMessage = "Could not upload file";
        public static string RemoteErrorUploadFailedNotEnoughStorageTextMessage = "Not enough storage to upload file";
        public static string RemoteErrorUploadFailedNoPermissionTextMessage = "No Permission to upload file.";
        public static string RemoteErrorUploadFailedNoPermissionTextTitle = "Upload failed";

        /// <summary>
        /// The node-loading errors both use "Error" as their title, each in its own field.
        /// </summary>
        public static string RemoteErrorCouldNotGetNodesTextTitle = "Error";
        public static string RemoteErrorCouldNotGetNodesTextMessage = "Can't load nodes";
        public static string RemoteErrorCouldNotGetNodeTextTitle = "Error";
        public static string RemoteErrorCouldNotGetNodeTextMessage = "Can't load node";
        public static string RemoteErrorAlreadyExistsTextTitle = "Already Exists";
        public static string RemoteErrorAlreadyExistsTextMessage = "Please use other name";
        public static string RemoteErrorInvalidNameTextTitle = "Name invalid";
        public static string RemoteErrorInvalidNameTextMessage = "The name is invalid";
        public static string RemoteErrorInvalidClassificationTextTitle = "Classification invalid";
        public static string RemoteErrorInvalidClassificationTextMessage = "The classification is invalid";
        public static string RemoteErrorMaxNameLengthTextTitle = "Invalid Name";
        public static string RemoteErrorMaxNameLengthTextMessage = "Maximum allowed length is exceeded";
        public static string RemoteErrorNoCustomerFoundForUlKeyMessage = "No customer found for given UL Key";
        public static string RemoteErrorNoCustomerFoundForUlKeyTitle = "Customer not found";
        public static string RemoteErrorInvalidUlKeyMessage = "The UL Key is invalid. Please use the right one.";
        public static string RemoteErrorInvalidUlKeyTitle = "Invalid UL Key";
        public static string RemoteErrorMaximumNumberOfFilesReachedMessage = "Maximum allowed number of files reached.";
        /// <summary>
        /// These two titles read "Upload Failed" with a capital F, while
        /// RemoteErrorUploadFailedTextTitle reads "Upload failed". They are unrelated fields and
        /// match only if set to match.
        /// </summary>
        public static string RemoteErrorMaximumNumberOfFilesReachedTitle = "Upload Failed";
        public static string RemoteErrorMaximumSizeOfFilesReachedMessage = "Maximum file size reached.";
        public static string RemoteErrorMaximumSizeOfFilesReachedTitle = "Upload Failed";

        /* ValidationRulesHelper*/

        public static string RemoteErrorItemNotExistsTextTitle = "Not Exists";
        public static string RemoteErrorItemNotExistsTextMessage = "The requested item does not exist. Maybe it was deleted in the meantime";
        public static string RemoteErrorPasswordNotSecureTextTitle = "Password unsecure";
        public static string RemoteErrorPasswordNotSecureTextMessage = "The given password is not secure.";
        public static string RemoteErrorShareInCryptoNotAllowedTextTitle = "Denied";
        public static string RemoteErrorShareInCryptoNotAllowedTextMessage = "Can't create share if file is in encrypted room.";
        public static string RemoteErrorNoValidMailTextTitle = "Invalid Format";
        public static string RemoteErrorNoValidMailTextMessage = "not a valid email address";

        public static string RemoteErrorNameEmptyTextTitle = "Name";
        public static string RemoteErrorNameEmptyTextMessage = "Please enter a valid name";

        /*Texts*/

        public static string MenuLogoutText = "Logout";
        public static string MenuFavoriteText = "Favorites";

        /*CryptoHelper*/

        public static string DecryptionFailedTitle = "Decryption";
        public static string CryptFileDecryptionFailedMessage = "Can't decrypt file";
        public static string DecryptionFailedCantDecrpytPrivateKeyMessage = "Can't decrypt the private key. Maybe the password is invalid.";
        public static string EncryptionFailedTitle = "Encryption";
        public static string CryptFileEncryptionFailedMessage = "Can't encrypt file";

        /* ShareHandler*/

        public static string MenuShareText = "Shares";

        /* Error Messages*/

        public static string DecryptionFailedCantDecryptFileKeyMessage = "Can't decrypt the file key with your private key.";
        public static string RemoteErrorCryptUserKeyNotFoundMessage = "Can't get a key pair for your account. Please visit the web and create one.";
        public static string RemoteErrorCryptFileKeyNotFoundMessage = "No File Key was created for your account.";
        public static string RemoteErrorCantGetPermissionsForRoomMessage = "Could not load users with permissions for this room";
        public static string RemoteErrorCantGetPermissionsForRoomTitle = "Error";

        /* Platform specific strings */

        public static string DefaultFontName = "Helvetica";
        /// <summary>
        /// Device.OnPlatform returns its first argument on iOS, its second on Android and its third
        /// on Windows Phone. So the font family is "Helvetica" only on iOS and null elsewhere,
        /// where null means the platform default font. It reads DefaultFontName, so that field must
        /// stay declared above this line; static field initializers run in textual order.
        /// </summary>
        public static string DefaultFontFamily = Device.OnPlatform(DefaultFontName, null, null);
        }

        /* Page Titles */
        public static string SettingsPageUploadSectionTitle = Texts.SettingsPageUploadSectionTitle;
        /// <summary>
        /// This field and SettingsPageUploadSectionTitle above are copies held on Branding itself,
        /// read from Texts once when Branding's static fields are initialized. A later assignment
        /// to the Texts field does not reach these copies. With no static constructor, the runtime
        /// may run that initialization at any point before the first access to a Branding static
        /// field. So whether an early assignment to Texts is copied depends on timing.
        /// </summary>
        public static string SettingsSecurityTitle = Texts.SettingsSecurityTitle;

        /* Design - change only with iOS / Android Support */
        public static float H1 = 40;
        /// <summary>
        /// H1 through H6 form a descending scale: 40, 30, 20, 15, 13 and 10. They are float fields
        /// set from integer literals, which convert implicitly, and none reads another, so each
        /// value changes on its own.
        /// </summary>
        public static float H2 = 30;
        public static float H3 = 20;
        public static float H4 = 15;
        public static float H5 = 13;
        public static float H6 = 10;
    }
}
