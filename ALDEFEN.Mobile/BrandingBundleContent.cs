/*
 * Holds one branding bundle as plain objects: four nested groups of public string fields for
 * texts, colours, images and an empty files group, each field tagged with the dotted JSON key that
 * can replace it and initialised from a built-in default. The private consts and public static
 * readonly strings at the top supply most of those defaults, and the group classes copy them in
 * their field initializers whenever a group is constructed. The root constructor builds all four
 * groups before Newtonsoft.Json reads a bundle, so only keys present in the JSON change a value.
 * Newtonsoft ignores unknown keys under its default settings.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Holds every brandable value for one customer bundle. Each field starts at its built-in
    /// default, and a downloaded JSON bundle replaces only the keys it contains.
    /// </summary>
    public class BrandingBundleContent
    {
        
        #region Private Variables

        /// <summary>
        /// The private consts below are the built-in defaults. Because they are const, their values
        /// are compiled in wherever they are used. Changing one needs a rebuild, but a bundle can
        /// still override the field at run time.
        /// </summary>
        const string DefaultLoginUserImage = "settings_user.png";

        /// <summary>
        /// Each login entry is split across two groups: the file name here backs an images key
        /// ending in .Image, and the matching placeholder text backs a texts key ending in .Text,
        /// for example LoginPage.PasswordEntry.Image and LoginPage.PasswordEntry.Text.
        /// </summary>
        const string DefaultLoginPasswordImage = "settings_key.png";

        const string DefaultLoginServerImage = "settings_server.png";

        /// <summary>
        /// Backs LoginPage.Product.Image. A separate texts-group switch,
        /// Feature.LoginPage.ProductIcon.Visible, sits beside it and defaults to "true". Changing
        /// this file name does not touch that switch.
        /// </summary>
        const string DefaultLoginCompanyIcon = "login_company_icon.png";

        /// <summary>
        /// These sit among the login image defaults, but the product title and subtitle are texts,
        /// bound in BrandingTexts under LoginPage.ProductTitle.Text and
        /// LoginPage.ProductSubTitle.Text. A bundle that places them under "images" leaves these
        /// defaults in force, because BrandingImages has no such keys.
        /// </summary>
        const string DefaultLoginProductTitle = "ALDEFEN Secure Data Space";

        const string DefaultLoginProductSubTitle = "Store, share and receive data high secure";

        /// <summary>
        /// Two checkbox captions with separate keys, LoginPage.RememberUsername.Text and
        /// LoginPage.RememberUsernameAndPassword.Text. Overriding one leaves the other at its
        /// default, so a bundle in another language has to supply both keys.
        /// </summary>
        const string DefaultLoginPageTextRememberUsername = "Remember Username";

        const string DefaultLoginPageTextRememberCredentials = "Remember Username & Password";

        /// <summary>
        /// Placeholder defaults for the three login entries. The host entry text is bound under
        /// LoginPage.ServerEntry.Text, and a bundle has to match the JSON key, not the const name.
        /// </summary>
        const string DefaultLoginPageTextHostEntryPlaceholder = "Host URL";

        const string DefaultLoginPageTextPasswordEntryPlaceholder = "Password";

        const string DefaultLoginPageTextUserEntryPlaceholder = "Username";

        /// <summary>
        /// The login button caption and the login page title below both default to "Login". They
        /// come from separate consts and separate keys, LoginPage.LoginButton.Text and
        /// LoginPage.Title, so each can be renamed on its own.
        /// </summary>
        const string DefaultButtonTextLogin = "Login";

        const string DefaultLoginPageTextTitle = "Login";

        /// <summary>
        /// Bound under the flat key LoginPageTextAuthTypesLabel, which has no dotted prefix, unlike
        /// the neighbouring login texts. A bundle has to use that exact name directly inside
        /// "texts".
        /// </summary>
        const string DefaultLoginPageTextAuthTypesLabel = "Auth Types";



        /// <summary>
        /// The remote-service login alerts come in title and message pairs. Each pair is bound
        /// under LoginPage.Alert.RemoteService.&lt;Case&gt;.Title and .Message, for example
        /// InvalidCredentials for this one.
        /// </summary>
        const string DefaultRemoteErrorInvalidCredentialsTextTitle = "Invalid Credentials";

        const string DefaultRemoteErrorInvalidCredentialsTextMessage = "Please check if you entered the right username and password.";

        const string DefaultRemoteErrorAccountIsLockedTextTitle = "Account is locked";

        const string DefaultRemoteErrorAccountIsLockedByAdminTextMessage = "Your account was locked by admin.";

        /// <summary>
        /// The paste alert texts are bound under LoginPage.Alert.RemoteService.CantPasteNodeHere. A
        /// bundle must use that login-page prefix to replace them, even though the message speaks
        /// of rooms and write permission.
        /// </summary>
        const string DefaultRemoteErrorCantPasteHereMessage = "File can't be pasted here. Maybe you have not write permission for this room.";

        const string DefaultRemoteErrorCantPasteHereTitle = "Paste impossible";

        /// <summary>
        /// Session-expired title and message, bound under
        /// LoginPage.Alert.RemoteService.SessionExpired. Both are fixed sentences with no format
        /// slot.
        /// </summary>
        const string DefaultRemoteErrorSessionExpiredTextTitle = "Session Expired";

        const string DefaultRemoteErrorSessionExpiredTextMessage = "Your Session Expired. Please authenticate again.";

        /// <summary>
        /// The two messages below complete the three lock reasons. Their keys add ByExpiration and
        /// ByToManyWrongLoginAttempts to the LoginPage.Alert.RemoteService.AccountIsLocked prefix,
        /// and each has its own .Message key.
        /// </summary>
        const string DefaultRemoteErrorAccountIsLockedByExpirationTextMessage = "Your account is expired.";

        const string DefaultRemoteErrorAccountIsLockedByToManyWrongLoginsTextMessage = "Your account was locked in result of to many invalid login attempts.";




        /// <summary>
        /// Login alert texts, with one Text and one Title const per case. In BrandingTexts each
        /// Text const lands on a key ending in .Message and each Title const on a key ending in
        /// .Title, under LoginPage.Alert.EmptyUsername, EmptyPassword, InvalidUrl and
        /// CantConnectServer.
        /// </summary>
        const string DefaultAlertTextEmptyUsername = "Please enter username";

        const string DefaultAlertTitleEmptyUsername = "Username";

        const string DefaultAlertTextEmptyPassword = "Please enter password";

        const string DefaultAlertTitleEmptyPassword = "Password";

        const string DefaultAlertTextInvalidUrl = "Please enter a valid URL";

        const string DefaultAlertTitleInvalidUrl = "URL invalid";

        const string DefaultAlertTextCantConnectServer = "Can't connect to the server.";

        const string DefaultAlertTitleCantConnectServer = "Connection failed";

        /// <summary>
        /// The logout menu text and the logout menu image use different prefixes. This text is
        /// bound under LogoutPage.Menu.Text, while DefaultMenuLogout further down backs the image
        /// key LoginPage.Menu.Image, so restyling the logout entry needs both prefixes.
        /// </summary>
        const string DefaultMenuLogoutText = "Logout";

        /// <summary>
        /// The drawer icon is bound under RootPage.Navigation.Menu.Image in the images group. It is
        /// the only key in this class under the RootPage prefix.
        /// </summary>
        const string DefaultMenuIcon = "drawermenu_navicon.png";

        /// <summary>
        /// Nothing in this class parses colour strings. Deserialization copies whatever text a
        /// bundle sends, so a malformed value such as "blue" or "#12345" is stored unchanged and
        /// can only fail where the string is turned into a colour.
        /// </summary>
        const string DefaultPrimaryColor = "#305c99";

        /// <summary>
        /// Backs both SecondaryColor and ButtonColorNotConnected. DefaultTextColorHighlight below
        /// holds the same hex text in its own const, so editing this literal does not change the
        /// highlight default.
        /// </summary>
        const string DefaultSecondaryColor = "#edf2fa";

        /// <summary>
        /// Written in upper-case hex, while the other colour defaults are lower-case. The class
        /// treats every colour as plain text and never normalises it.
        /// </summary>
        const string DefaultBackgroundColor = "#FFFFFF";

        /// <summary>
        /// The outline and gray text defaults both hold "#cccccc" through two consts, so editing
        /// one literal lets the two colours drift apart. A bundle sets them with
        /// General.Color.OutlineColor and General.Color.TextGray.
        /// </summary>
        const string DefaultOutlineColor = "#cccccc";

        const string DefaultTextColorHighlight = "#edf2fa";

        /// <summary>
        /// Three-digit shorthand is used here for white and, below, for black on light backgrounds.
        /// Both are stored as given, not expanded to six digits.
        /// </summary>
        const string DefaultTextColorOnDarkBackground = "#fff";

        const string DefaultTextColorOnLightBackground = "#000";

        const string DefaultTextColorGray = "#cccccc";

                        


        //ROW NAVIGATION
        const string DefaultSettingsArrow = "settings_arrow.png";

        //ROW SELECTED
        const string DefaultSettingsImageConfirm = "settings_confirm.png";

        /// <summary>
        /// Backs SettingsPage.Menu.Image in the images group. The texts group has a matching
        /// caption key, SettingsPage.Menu.Text, which starts from the settings page title default.
        /// </summary>
        const string DefaultMenuSettings = "menu_settings.png";


        /// <summary>
        /// The sync switch label, bound under SettingsPage.Sync.EnableLabel. The upload folder
        /// label next to it uses the SettingsPage.Sync.UploadFolder.Label key.
        /// </summary>
        const string DefaultSettingsPageEnableSyncLabel = "Upload my photos/videos";

        const string DefaultSettingsPageUploadFolderLabel = "Upload Folder";

        /// <summary>
        /// Caption for the switch cell that keeps the encryption password. It is bound under the
        /// SettingsPage key ending in SwitchCellText.
        /// </summary>
        const string DefaultSettingsPageRememberEncryptionPassword = "Remember Crypto Password";

        /// <summary>
        /// Three PIN button captions, each under its own SettingsPage.*.ButtonText key. Enable and
        /// disable are two separate strings rather than one text with a slot, so a bundle must
        /// translate both.
        /// </summary>
        const string DefaultSettingsPageChangePinButtonText = "Change PIN";

        const string DefaultSettingsPageEnablePinProtectionButtonText = "Enable PIN protection";

        const string DefaultSettingsPageDisablePinProtectionButtonText = "Disable PIN protection";



        const string DefaultSettingsSecurityTitle = "Security";

        /// <summary>
        /// Feeds two fields: SettingsPageTitle under SettingsPage.PageTitle.Text and
        /// SettingsPageMenuText under SettingsPage.Menu.Text. A bundle that overrides only the page
        /// title leaves the menu entry reading "Settings".
        /// </summary>
        const string DefaultSettingsPageTitle = "Settings";

        /// <summary>
        /// Label for the PIN lock-timer row. The choices shown with it are the no-delay text that
        /// follows and the four unit formats, each bound under its own SettingsPage.PinTimer key.
        /// </summary>
        const string DefaultSettingsPagePinTimerLabelText = "Lock after";

        /// <summary>
        /// The no-delay choice is a fixed text without a slot, unlike the four unit formats below.
        /// It is bound under SettingsPage.PinTimer.NonLabelText.
        /// </summary>
        const string DefaultPinProtectionViewModelTimespanNone = "Imediately";

        /// <summary>
        /// The timer texts are format strings whose {0} takes the amount of time. Keep the slot
        /// when changing them.
        /// </summary>
        const string DefaultSettingsPagePinTimerSecondsLabelText = "{0} seconds";

        /// <summary>
        /// Formatted with 15, this default yields "15 minutes". The seconds, hours and days texts
        /// work the same way with their own units.
        /// </summary>
        const string DefaultSettingsPagePinTimerMinutesLabelText = "{0} minutes";

        const string DefaultSettingsPagePinTimerHoursLabelText = "{0} hours";

        const string DefaultSettingsPagePinTimerDaysLabelText = "{0} days";

        /// <summary>
        /// Upload section heading and the two condition switches that follow. They are bound under
        /// SettingsPage.Sync.UploadSection.Title, SettingsPage.Sync.OnlyWlan.Label and
        /// SettingsPage.Sync.OnlyIfCharging.Label.
        /// </summary>
        const string DefaultSettingsPageUploadSectionTitle = "Upload";

        const string DefaultSettingsPageEnableSyncForWlanLabel = "Only Wlan";

        const string DefaultSettingsPageEnableSyncForChargingLabel = "Only If Charging";

        /// <summary>
        /// Heading for the sync period choices. The six labels below are display text only: nothing
        /// in this class derives an interval from them, so rewording "Every 5 min" changes what is
        /// shown and nothing else.
        /// </summary>
        const string DefaultSettingsPageSyncPeriodLabel = "Sync Period";

        const string DefaultSettingsPageSyncPeriod5MinutesLabel = "Every 5 min";

        const string DefaultSettingsPageSyncPeriod30MinutesLabel = "Every 30 min";

        const string DefaultSettingsPageSyncPeriod60MinutesLabel = "Every 60 min";

        const string DefaultSettingsPageSyncPeriod2HoursLabel = "Every 2 hours";

        const string DefaultSettingsPageSyncPeriod4HoursLabel = "Every 4 hours";

        /// <summary>
        /// The manual option is the sixth period label. Its key is
        /// SettingsPage.Sync.Period.Manually.Label.
        /// </summary>
        const string DefaultSettingsPageSyncPeriodManuallyLabel = "Manually";


        const string DefaultMenuLogout = "menu_logout.png";

        const string DefaultMenuText = "Menu";



        //BUTTON IMAGE NEW
        const string DefaultButtonImageNew = "navigation_add.png";

        //MAIN PAGE MENU IMAGE
        const string DefaultMainPageMenuImage = "menu_dataroom.png";

        //MAIN PAGE NAVIGATION IMAGE CANCEL
        public static readonly string DefaultNavigationImageCancel = "navigation_cancel.png";

        //MAIN PAGE NAVIGATION IMAGE CONFIRM
        public static readonly string DefaultNavigationImageConfirm = "navigation_confirm.png";


        /// <summary>
        /// Title and message for confirming deletion of the sync room, bound under
        /// MainPage.Alert.Title.DeleteSyncRoom and MainPage.Alert.Message.DeleteSyncRoom. In these
        /// keys the Title or Message word comes before the case name, the reverse of most other
        /// alert keys here.
        /// </summary>
        const string DefaultMainPageAlertDeleteSyncFolderMessage = "Are you sure, that you want to delete your sync room? All Contained files will be deleted and no files will be synced.";

        const string DefaultMainPageAlertDeleteSyncFolderTitle = "Delete";

        const string DefaultMainPageMenuTitleText = "Data Rooms";

        /// <summary>
        /// Item-not-found hint pair, bound under MainPage.Alert.ItemNotFound.MessageText and
        /// .TitleText. The message already contains its retry advice and takes no slot.
        /// </summary>
        const string DefaultMainPageTextAlertHintItemNotFound = "Could not find Item.Please try again after refresh.";

        const string DefaultMainPageTitleAlertHintItemNotFound = "Could not find Item.";

        /// <summary>
        /// An alias, so the root title follows the menu title default.
        /// </summary>
        const string DefaultMainPageTextRootLevelTitle = DefaultMainPageMenuTitleText;

        /// <summary>
        /// The node action sheet has a title plus Copy/Move, Detail and Link items, each bound
        /// under MainPage.ActionSheet.NodeActions. The delete and more actions further down use
        /// MainPage.Node keys instead.
        /// </summary>
        const string DefaultMainPageTetActionCopyMoveTitle = "Copy/Move";

        const string DefaultMainPageTextActionDetailTitle = "Detail";

        const string DefaultMainPageTextActionLinkTitle = "Link";

        const string DefaultMainPageNodeActionSheetTitle = "Node Action:";

        /// <summary>
        /// The create action sheet has a question as its title and two choices, under
        /// MainPage.ActionSheet.Create.Title, .Item.Room and .Item.Folder. The name hint after them
        /// is bound under MainPage.AddFolder.Message.
        /// </summary>
        const string DefaultAddFolderCommandTextTitle = "What do you want to create?";

        const string DefaultAddFolderCommandTextRoom = "Create Room";

        const string DefaultAddFolderCommandTextFolder = "Create Folder";

        const string DefaultAddFolderCommandTextHint = "Please enter the name";

        const string DefaultMainPageTextActionDeleteTitle = "Delete";

        /// <summary>
        /// Four import commands for the camera and the galleries, bound in order under
        /// MainPage.Node.TakePicture, TakeVideo, ImportPicture and ImportVideo. The key, not the
        /// const name, says which command each text belongs to.
        /// </summary>
        const string DefaultCameraViewModelImportPictureCommandTextCamera = "Take Picture";

        const string DefaultCameraViewModelImportVideoCommandTextCamera = "Take Video";

        const string DefaultCameraViewModelImportPictureCommandTextPhotoGallery = "Select Picture";

        const string DefaultCameraViewModelImportPictureCommandTextVideoGallery = "Select Video";

        const string DefaultMainPageTextActionMoreTitle = "More";




        const string DefaultFileOperationsAlertTitle = "File Opertations";

        const string DefaultCreateNodeTitle = "Create";

        /// <summary>
        /// {0} takes the room or folder word defined just below.
        /// </summary>
        const string DefaultCreateNodeMessage = "Create {0}";

        const string DefaultCreateRoom = "Room";

        const string DefaultCreateFolder = "Folder";

        /// <summary>
        /// Search placeholder, bound under MainPage.Search.Placeholder. A separate switch in the
        /// texts group, Feature.SearchBar, defaults to "true".
        /// </summary>
        const string DefaultNavigationTextSearchPlaceholder = "Search";

        const string DefaultAlertTitleDeletionConfirmation = "Delete";

        const string DefaultAlertTextDeletionConfirmation = "Are you sure that you want to delete {0}?";

        const string DefaultImportInstructions = "You imported '{0}' from another app. If you want to upload the file, click OK, navigate to the destination folder and press the upload button. Alternatively, you can delete the imported file now.";

        /// <summary>
        /// Both take the imported file's name in {0}, inside single quotes that belong to the text.
        /// For a file named scan.pdf, the progress text reads "Uploading 'scan.pdf'" and the upload
        /// text reads "Upload 'scan.pdf'".
        /// </summary>
        const string DefaultImportProgressUploadingText = "Uploading '{0}'";

        const string DefaultImportUploadFile = "Upload '{0}'";

        /// <summary>
        /// Buttons offered after an import, bound under MainPage.Import.ButtonImport and
        /// MainPage.Import.ButtonDelete. The delete caption is its own const, even though several
        /// other defaults also read "Delete".
        /// </summary>
        const string DefaultImportButtonImport = "Import";

        const string DefaultImportButtonDelete = "Delete";



        /// <summary>
        /// Detail page texts, bound under DetailPage.DescriptionLabel.Text,
        /// DetailPage.DescriptionPlaceholder.Text and DetailPage.SaveButton.Text. The save caption
        /// repeats the text of DefaultButtonTextSave but is overridden separately.
        /// </summary>
        const string DefaultDetailPageTextDescriptionTitle = "Description";

        const string DefaultDetailPageTextDescriptionPlaceholder = "Enter your description here.";

        const string DefaultDetailPageTextSaveButton = "Save";

        /// <summary>
        /// Message of the alert about file endings, bound under
        /// DetailPage.Alert.CantChangeFileMime.Message. Its title below defaults to empty.
        /// </summary>
        const string DefaultDetailPageTextFileMimeTypeChanged = "You can't change the file ending";

        const string DefaultDetailPageTextFileMimeTypeChangedTitle = "";



        /// <summary>
        /// The document viewer group pairs one image with three texts. BrandingImages reads the
        /// image under DocumentViewerPage.iOS.Share.Image, and BrandingTexts reads the texts under
        /// DocumentViewerPage keys, so a bundle must split them between "images" and "texts".
        /// </summary>
        public static readonly string DefaultDocumentViewerPageShareButtonImage = "navigation_share.png";

        public static readonly string DefaultDocumentViewerPageShareButtonFallbackText = "Open in";

        public static readonly string DefaultDocumentViewerPageShareMessageText = "";

        /// <summary>
        /// Progress caption while a document downloads, bound under
        /// DocumentViewerPage.Progress.Downloading. It has no slot, so no amount or percentage is
        /// part of the text.
        /// </summary>
        public static readonly string DefaultDocumentViewerPageDownloadingProgressText = "Downloading";



        /// <summary>
        /// Caption for the share menu entry, bound under SharePage.Menu.Text. The "Share" text for
        /// the open-in choice is a different key, OpenIn.Share.Text, with its own default.
        /// </summary>
        const string DefaultMenuSharePage = "Share";

        /// <summary>
        /// Share validation alerts. The consts carry RemoteError names, but their fields are bound
        /// under SharePage.Alert.EmptyMailRecipients and SharePage.Alert.EmptyPassword.
        /// </summary>
        const string DefaultRemoteErrorInvalidMailRecipientsTextMessage = "Mail recipients can't be empty if you want to send download share by mail.";

        const string DefaultRemoteErrorInvalidMailRecipientsTextTitle = "Mail empty";

        const string DefaultRemoteErrorInvalidPasswordTextMessage = "Password can't be empty if you want to use it to protect the download link.";

        const string DefaultRemoteErrorInvalidPasswordTextTitle = "Password empty";


        /// <summary>
        /// Share page alerts, bound under SharePage.Alert with keys ending in TitleText and
        /// MessageText. The copied-to-clipboard alert has only a title default, with no message
        /// pair.
        /// </summary>
        const string DefaultSharePageAlertInvalidExpirationDateTitle = "Expiration date invalid";

        const string DefaultSharePageAlertInvalidExpirationDateMessage = "The expiration date could not be in the past";

        const string DefaultSharePageAlertCopiedToClipboardTitle = "Copied to clipboard";

        const string DefaultSharePageAlertInvalidRecipientMailMessage = "Invalid Recipient Mail Address";

        const string DefaultSharePageAlertInvalidRecipientMailTitle = "Invalid Mail";


        /// <summary>
        /// Labels of the share creation page, each under a SharePage key. The password placeholder
        /// here and the login password placeholder both read "Password", but they are separate
        /// consts and keys.
        /// </summary>
        const string DefaultCreateSharePageTextTitle = "Share file";

        const string DefaultCreateSharePageTextCreateButton = "Create";

        const string DefaultCreateSharePageTextExpirationDate = "Expiration Date";

        const string DefaultCreateSharePageTextPasswordPlaceholder = "Password";

        const string DefaultCreateSharePageTextUsePassword = "Use Password for Download";

        const string DefaultCreateSharePageTextNotifyOnDownload = "Notify on Download";

        const string DefaultCreateSharePageTextMailRecipients = "Email";

        const string DefaultCreateSharePageTextSendMail = "Send Link by mail?";

        
        
        /// <summary>
        /// PIN page subtitles, one per mode: new, disable, edit and re-enter. BrandingTexts binds
        /// them under PinValidationPage.New, .Disable, .Edit and .Default.SubTitleReenter, so the
        /// key names the mode, not the const.
        /// </summary>
        const string DefaultNewPinPageTextSubTitle = "Enter a new Pincode";

        const string DefaultValidationPinPageDeactivationTextSubTitle = "Enter old Pin";

        const string DefaultValidationPinPageTextSubTitle = "Enter Pincode";

        const string DefaultValidationPinPageTextTitle = "APP-PIN";

        const string DefaultValidationPinPageTextEntryPlaceholder = "enter PIN";

        const string DefaultValidationPinPageTextReset = "Reset PIN";

        /// <summary>
        /// This confirmation sentence is bound under PinValidationPage.Alert.Reset.Title, so the
        /// warning is carried by a key named Title.
        /// </summary>
        const string DefaultValidationPinPageTextResetConfirmationText = "Are you sure? All local data will be deleted";


        
        /// <summary>
        /// Wrong-PIN message and its title, bound under the PinValidationPage.Alert keys ending in
        /// .Message and .Title. The title defaults to empty.
        /// </summary>
        const string DefaultEditPinPageTextPinIsWrong = "You entered a wrong Pin.";

        const string DefaultEditPinPageTextPinIsWrongTitle = "";


        /// <summary>
        /// Message about two PIN entries that do not match. It is bound under
        /// PinValidationPage.Alert.Edit.PinValidationFailed, and its title defaults to empty.
        /// </summary>
        const string DefaultEditPinPageTextPinValidationFailed = "PINS not the same";

        const string DefaultEditPinPageTextPinValidationFailedTitle = "";


        const string DefaultNewReenterPinPageTextSubTitle = "Reenter Pincode";

        /// <summary>
        /// Biometric texts for the PIN page, bound under
        /// PinValidationPage.ValidationPinUseBiometric and
        /// PinValidationPage.ValidationPinBiometricReason. The settings switch text UseTouchId has
        /// the same words but its own key, SettingsPage.TouchId.Label.
        /// </summary>
        const string DefaultValidationPinUseBiometric = "Use Touch ID";

        const string DefaultValidationPinBiometricReason = "Unlock the App";

        const string DefaultValidationPinPageImageEntryImage = "settings_key.png";


        const string DefaultAccountPageMenuImage = "menu_account.png";

        const string DefaultMenuUploadText = "Photo Queue";

        /// <summary>
        /// The close toolbar image names the same file as DefaultNavigationImageCancel, but it is a
        /// separate field under General.Navigation.CloseModelPage.Button.Image. Changing the paste
        /// cancel image leaves the close button as it was.
        /// </summary>
        public static readonly string DefaultToolbarItemImageClose = "navigation_cancel.png";

        /// <summary>
        /// The ticked and unticked checkbox images form a pair under
        /// General.Controls.CustomCheckbox. Supplying only one in a bundle leaves the other at its
        /// default file.
        /// </summary>
        public static readonly string DefaultCustomCheckBoxImageTicked = "settings_checkbox_ticked.png";

        public static readonly string DefaultCustomCheckBoxImageUnticked = "settings_checkbox_unticked.png";

        /// <summary>
        /// {0} is the count of files uploaded in the background.
        /// </summary>
        const string DefaultBackgroundUploadNotificationUploadedFiles = "Data Space: {0} files uploaded in background.";

        /// <summary>
        /// Bound under BackgroundUpload.Notification.AlreadyUpToDate. Unlike the uploaded-files
        /// text above, it has no slot.
        /// </summary>
        const string DefaultBackgroundUploadNotificationAlreadyUpToDate = "Files already are up to date";


        /// <summary>
        /// Generic button captions, each bound under General.Button.Text followed by the button
        /// name, such as General.Button.Text.OK for this one.
        /// </summary>
        const string DefaultButtonTextOk = "OK";

        const string DefaultButtonTextCancel = "Cancel";

        const string DefaultButtonTextClose = "Close";

        const string DefaultButtonTextYes = "Yes";

        const string DefaultButtonTextNo = "No";

        const string DefaultButtonTextNew = "New";

        const string DefaultButtonTextMove = "Move";

        const string DefaultButtonTextCopy = "Copy";

        const string DefaultButtonTextSave = "Save";



        /// <summary>
        /// Permission alerts for creating folders and rooms, bound under
        /// DefaultRemoteService.Alert.NoPermission.CreateFolder and .CreateRoom. Both titles read
        /// "No Permission" through two consts, so each can be changed alone.
        /// </summary>
        const string DefaultRemoteErrorNoPermissionToCreateFolderMessage = "You are not permitted to create a folder.";

        const string DefaultRemoteErrorNoPermissionToCreateFolderTitle = "No Permission";

        const string DefaultRemoteErrorNoPermissionToCreateRoomMessage = "You are not permitted to create a room.";

        const string DefaultRemoteErrorNoPermissionToCreateRoomTitle = "No Permission";

        /// <summary>
        /// The generic error pair, bound under DefaultRemoteService.Alert.DefaultError.Title and
        /// .Message. Several specific alerts below also use "Error" as a title, each through its
        /// own const.
        /// </summary>
        const string DefaultAlertTextErrorTitle = "Error";

        const string DefaultRemoteGeneralErrorTextMessage = "Something went wrong. Please try again later.";

        /// <summary>
        /// Download and upload failure pairs under DefaultRemoteService.Alert.DownloadFailed and
        /// .UploadFailed. A third download text, for differing hashes, has a literal default in
        /// BrandingTexts and no const here.
        /// </summary>
        const string DefaultRemoteErrorCantDownloadFileTextTitle = "Download failed";

        const string DefaultRemoteErrorCantDownloadFileTextMessage = "Could not download file.";

        const string DefaultRemoteErrorUploadFailedTextTitle = "Upload failed";

        const string DefaultRemoteErrorUploadFailedTextMessage = "Could not upload file";

        /// <summary>
        /// Node loading errors, one pair for a list and one for a single node. They are bound under
        /// DefaultRemoteService.Alert.CantGetNodes and .CantGetNode, keys that differ only by the
        /// trailing s.
        /// </summary>
        const string DefaultRemoteErrorCouldNotGetNodesTextTitle = "Error";

        const string DefaultRemoteErrorCouldNotGetNodesTextMessage = "Can't load nodes";

        const string DefaultRemoteErrorCouldNotGetNodeTextTitle = "Error";

        const string DefaultRemoteErrorCouldNotGetNodeTextMessage = "Can't load node";

        /// <summary>
        /// Name validation pairs under DefaultRemoteService.Alert.NameEmpty and .NameInvalid. The
        /// texts do not say which names are rejected, and the length case has its own pair further
        /// down.
        /// </summary>
        const string DefaultRemoteErrorNameEmptyTextMessage = "Please enter a valid name";

        const string DefaultRemoteErrorNameEmptyTextTitle = "Name empty";

        const string DefaultRemoteErrorInvalidNameTextMessage = "The name is invalid";

        const string DefaultRemoteErrorInvalidNameTextTitle = "Name invalid";

        /// <summary>
        /// Room permission and classification pairs, bound under
        /// DefaultRemoteService.Alert.CantGetPermissionsForRoom and .InvalidClassification. Each
        /// has a title and a message key.
        /// </summary>
        const string DefaultRemoteErrorCantGetPermissionsForRoomTitle = "Error";

        const string DefaultRemoteErrorCantGetPermissionsForRoomMessage = "Could not load users with permissions for this room";

        const string DefaultRemoteErrorInvalidClassificationTextMessage = "The classification is invalid";

        const string DefaultRemoteErrorInvalidClassificationTextTitle = "Classification invalid";


        /// <summary>
        /// Name length, duplicate and missing-item pairs under
        /// DefaultRemoteService.Alert.MaxNameLength, .ItemAlreadyExists and .ItemNotExists. The
        /// length message names no limit.
        /// </summary>
        const string DefaultRemoteErrorMaxNameLengthTextMessage = "Maximum allowed length is exceeded";

        const string DefaultRemoteErrorMaxNameLengthTextTitle = "Invalid Name";

        const string DefaultRemoteErrorAlreadyExistsTextMessage = "Please use other name";

        const string DefaultRemoteErrorAlreadyExistsTextTitle = "Already Exists";

        const string DefaultRemoteErrorItemNotExistsTextMessage = "The requested item does not exist. Maybe it was deleted in the meantime";

        const string DefaultRemoteErrorItemNotExistsTextTitle = "Not Exists";


        /// <summary>
        /// A generic preconfiguration title with an EULA-specific message, bound under
        /// DefaultRemoteService.Alert.PreconfigurationNeccessary.Title and .Message.
        /// </summary>
        const string DefaultRemoteErrorPreconfigurationNeccessaryTextTitle = "Preconfiguration neccessary";

        const string DefaultRemoteErrorEulaPreconfigurationNeccessaryTextMessage = "Please login the webpage and accept the EULA.";

        /// <summary>
        /// The storage-full title and message share the same words through two consts. They are
        /// bound under DefaultRemoteService.Alert.SpaceFull.
        /// </summary>
        const string DefaultRemoteErrorNoFreeStorageTextMessage = "Exceeded free storage";

        const string DefaultRemoteErrorNoFreeStorageTextTitle = "Exceeded free storage";


        /// <summary>
        /// Conflict pair, bound under DefaultRemoteService.Alert.Conflict. It is separate from the
        /// ItemAlreadyExists pair above, although both report an existing item.
        /// </summary>
        const string DefaultRemoteErrorCopyConflictTextMessage = "Item already exists";

        const string DefaultRemoteErrorCopyConflictTextTitle = "Conflict";



        //DEFAULT SHARE E-MAIL MESSAGE

        const string DefaultShareMailSubject = "A Share was created for you";

        /// <summary>
        /// Subject and body for the share mail, bound under DefaultRemoteService.ShareMail.Subject
        /// and .Body. Neither has a slot, so these texts do not insert the link themselves.
        /// </summary>
        const string DefaultShareMailBody = "Hello, a Secure Data Space download link was created for you";
        


        /// <summary>
        /// Share-related remote errors, bound under DefaultRemoteService.Share.PasswordNotSecure,
        /// DefaultRemoteService.CantShareEncryptedFile and DefaultRemoteService.NoValidMail. The
        /// last two keys leave out the Alert segment that most other DefaultRemoteService keys
        /// have.
        /// </summary>
        const string DefaultRemoteErrorPasswordNotSecureTextMessage = "The given password is not secure.";

        const string DefaultRemoteErrorPasswordNotSecureTextTitle = "Password unsecure";

        const string DefaultRemoteErrorShareInCryptoNotAllowedTextMessage = "Can't create share if file is in encrypted room.";

        const string DefaultRemoteErrorShareInCryptoNotAllowedTextTitle = "Denied";

        const string DefaultRemoteErrorNoValidMailTextMessage = "not a valid email address";

        const string DefaultRemoteErrorNoValidMailTextTitle = "Invalid Format";




        /// <summary>
        /// Bound under NodeList.FirstDetail.Text. NodeListSecondDetailChangedText in BrandingTexts
        /// has a literal default "Changed: " with a trailing space, so the two look alike but are
        /// separate keys that differ by one character.
        /// </summary>
        const string DefaultNodeListFirstDetailText = "Changed:";

        const string DefaultNodeListSecondDetailFileCountTextSingular = "- 1 Node";

        /// <summary>
        /// {0} is the node count. The singular form above has no slot.
        /// </summary>
        const string DefaultNodeListSecondDetailFileCountTextPlural = "- {0} Nodes";




        /// <summary>
        /// Copy failures between encrypted and unencrypted rooms, one pair per direction, under
        /// DefaultRemoteService.Alert.CopyFailed.FromEncryptedRoom and .ToEncryptedRoom. Both
        /// titles read "Copy failed" through two consts.
        /// </summary>
        const string DefaultRemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextMessage = "Can not copy file from encrypted room to non encrypted room";

        const string DefaultRemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextTitle = "Copy failed";

        const string DefaultRemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage = "Can not copy file from non encrypted room to encrypted room";

        const string DefaultRemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle = "Copy failed";


        /// <summary>
        /// The decryption texts have one title, DecryptionFailedTitle, bound under
        /// DefaultRemoteService.Alert.DecryptFile.Failed.Title. The private-key and file-key
        /// messages have their own keys but no title keys.
        /// </summary>
        const string DefaultDecryptionFailedTitle = "Decryption";

        const string DefaultCryptFileDecryptionFailedMessage = "Can't decrypt file";

        const string DefaultDecryptionFailedCantDecrpytPrivateKeyMessage = "Can't decrypt private key. Maybe the password is invalid.";

        /// <summary>
        /// Camera and gallery availability alerts under Camera.Alert. One gallery title key,
        /// Camera.Alert.GalleryUnavailable.Title, stands beside separate message keys for the photo
        /// and video galleries.
        /// </summary>
        const string DefaultCameraViewModelTextGalleryTitle = "Gallery";

        const string DefaultCameraViewModelTextPhotoGalleryError = "Photo Gallery is unavailable";

        const string DefaultCameraViewModelTextVideoGalleryError = "Video Gallery is unavailable";

        const string DefaultCameraViewModelTextCameraTitle = "Camera";

        const string DefaultCameraViewModelTextCameraError = "Camera is unavailable";

        /// <summary>
        /// Progress text while a picture or video is uploaded, bound under
        /// Camera.Progress.Uploading.Text. Unlike the import uploading text, it has no slot for a
        /// file name.
        /// </summary>
        const string DefaultCameraViewModelProgressUploadingText = "Uploading";

        const string DefaultDecryptionFailedCantDecryptFileKeyMessage = "Can't decrypt the file key with your private key.";

        /// <summary>
        /// Key errors for encryption, bound under
        /// DefaultRemoteService.Alert.UserKeyNotFound.Message and .FileKeyNotFound.Message. Neither
        /// has a title key.
        /// </summary>
        const string DefaultRemoteErrorCryptUserKeyNotFoundMessage = "Can't get a key pair for your account. Please visit the web and create one.";

        const string DefaultRemoteErrorCryptFileKeyNotFoundMessage = "No File Key was created for your account.";

        /// <summary>
        /// Encryption failure pair, bound under DefaultRemoteService.Alert.EncryptFile.Failed. It
        /// mirrors the decryption title and message above.
        /// </summary>
        const string DefaultEncryptionFailedTitle = "Encryption";

        const string DefaultCryptFileEncryptionFailedMessage = "Can't encrypt file";


        
        
        
        /// <summary>
        /// The username, password, EULA and reset-password defaults from here on are public static
        /// readonly, so other code can read them as BrandingBundleContent members. Their keys are
        /// the page prefix plus the field name, for example SetNewUsername.SetNewUsernameAgreeText.
        /// </summary>
        public static readonly string DefaultSetNewUsernameTextUsernameEntryPlaceholder = "New username";

        public static readonly string DefaultSetNewUsernameTextUsernameConfirmEntryPlaceholder = "Confirm new username";

        /// <summary>
        /// The agree text and the EULA text are the two parts of one checkbox caption. A bundle in
        /// another language has to supply both, or the caption mixes languages.
        /// </summary>
        public static readonly string DefaultSetNewUsernameAgreeText = "I agree to the";

        public static readonly string DefaultSetNewUsernameEULAText = "End User License Agreement";

        public static readonly string DefaultSetNewUsernameNextButtonText = "NEXT";

        public static readonly string DefaultSetNewUsernameMainText = "First, you have to change your username. Replace your phone number by your valid email address. Second, you have to access the EULA";

        public static readonly string DefaultSetNewUsernameScreenTitleText = "New Username / Accept EULA";

       
        /// <summary>
        /// Set-new-password texts, bound under SetNewPassword. plus the field name. The username
        /// placeholder here reads "Enter username", while the login page default reads "Username",
        /// through separate keys.
        /// </summary>
        public static readonly string DefaultSetNewPasswordTextEnterUsernamePlaceholder = "Enter username";

        public static readonly string DefaultSetNewPasswordTextPasswordEntryPlaceholder = "New password";

        public static readonly string DefaultSetNewPasswordTextConfirmPasswordEntryPlaceholder = "Confirm new password";

        public static readonly string DefaultSetNewPasswordMainText = "To ensure you with a maximum security, you have to assign a new password.";

        public static readonly string DefaultSetNewPasswordTextScreenTitle = "Assign new password";

        public static readonly string DefaultSetNewPasswordTextChangePassword = "CHANGE PASSWORD";


        /// <summary>
        /// EULA page title and button, bound under AcceptEULA.AcceptEULATextScreenTitle and
        /// AcceptEULA.AcceptEULATextButton. The title text equals DefaultSetNewUsernameEULAText but
        /// is a separate value.
        /// </summary>
        public static readonly string DefaultAcceptEULATextScreenTitle = "End User License Agreement";

        public static readonly string DefaultAcceptEULATextButton = "ACCEPT EULA";

        /// <summary>
        /// This is the default EULA body until a bundle provides the real text under
        /// AcceptEULA.AcceptEULAMainText.
        /// </summary>
        public static readonly string DefaultAcceptEULAMainText = "test";



        /// <summary>
        /// Reset password page texts, bound under ResetPasswordPage keys in BrandingTexts. They sit
        /// beside the literal image defaults ResetPasswordPage.RoundedGreenArrow and
        /// ResetPasswordPage.RoundedBlueLock in BrandingImages.
        /// </summary>
        public static readonly string DefaultResetPasswordPageTitle = "Reset Password";

        public static readonly string DefaultResetPasswordPagePasswordForgotten = "Forgotten your Password?";

        /// <summary>
        /// Contains a \n escape, so the stored text holds a line break between the instruction and
        /// the sentence about the new password. A bundle override can include one the same way,
        /// since JSON uses the same escape.
        /// </summary>
        public static readonly string DefaultResetPasswordPageResetPasswordDescription = "Please enter you mail address or your phone number in the following format 43660xxx, if not actived yet.\nThe password will be reset afterwards and you will receive an email or text message with the new password ahortly.";

        public static readonly string DefaultResetPasswordErrorText = "Please enter correct e-mail address or phone number.";

        public static readonly string DefaultResetPasswordResetButtonText = "Reset password";

        
        
        
//File Transfer Helper
        const string DefaultFileTransferHelperNotificationTextStartUpload = "Started Upload of {0} files.";

        const string DefaultFileTransferHelperNotificationTextFinishedUpload = "Sucessfully uploaded {0} files";

        #endregion

        #region Tokens
        /// <summary>
        /// Image file names, each under a dotted JSON key. A missing key keeps the default file
        /// name. The key string is matched as written, so renaming it makes existing bundles stop
        /// overriding that image.
        /// </summary>
        public class BrandingImages
        {
            //LOGIN PAGE (SETTINGS IMAGES)
            [JsonProperty ("LoginPage.UserEntry.Image")]
            public string LoginUserImage = DefaultLoginUserImage;
                
            [JsonProperty ("LoginPage.PasswordEntry.Image")]
            public string LoginPasswordImage = DefaultLoginPasswordImage;
            
            [JsonProperty ("LoginPage.ServerEntry.Image")]
            public string LoginServerImage = DefaultLoginServerImage;
            
            [JsonProperty ("LoginPage.Product.Image")]
            public string LoginCompanyIcon = DefaultLoginCompanyIcon;
            
            /// <summary>
            /// The text defaults for offline login sit in the images group. A bundle has to place
            /// these keys under "images" for them to take effect.
            /// </summary>
            [JsonProperty ("LoginPage.Offline.NoCredentials.Title")]
            public string OfflineModeNoCredentialsTitle = "Offline";
            [JsonProperty ("LoginPage.Offline.NoCredentials.Message")]
            public string OfflineModeNoCredentialsMessage = "No credentials stored. Please authenticate when you are not offline. If you do this, the offline mode will be available.";
            
            [JsonProperty("RootPage.Navigation.Menu.Image")]
            public string MenuIcon = DefaultMenuIcon;
            
            /// <summary>
            /// Row images for settings lists, one for a row that navigates and one for a selected
            /// row. Each can be replaced alone under its SettingsPage.ListRow key.
            /// </summary>
            [JsonProperty ("SettingsPage.ListRowNavigation.Image")] 
            public string SettingsArrow = DefaultSettingsArrow;
                
            [JsonProperty ("SettingsPage.ListRowSelected.Image")] 
            public string SettingsImageConfirm = DefaultSettingsImageConfirm;

            [JsonProperty("SettingsPage.Menu.Image")]
            public string MenuSettings = DefaultMenuSettings;
                
            [JsonProperty("LoginPage.Menu.Image")]
            public string MenuLogout = DefaultMenuLogout;
            
            [JsonProperty("MainPage.Navigation.AddNode.Image")]
            public string ButtonImageNew = DefaultButtonImageNew;
            
            /// <summary>
            /// The data rooms menu image is bound under MainPage.Menu.Image, while its caption is
            /// the texts key MainPage.Menu.Title.Text.
            /// </summary>
            [JsonProperty("MainPage.Menu.Image")]
            public string MenuDataRoom = DefaultMainPageMenuImage;
                
            /// <summary>
            /// Uses a static readonly default rather than a const. The value is read when the
            /// instance is created, and the field is also reachable from outside this class.
            /// </summary>
            [JsonProperty("MainPage.Node.Paste.Cancel")]
            public string NavigationImageCancel = DefaultNavigationImageCancel;
            
            /// <summary>
            /// Confirm image for pasting, paired with the cancel image above under
            /// MainPage.Node.Paste. Each starts from its own public static readonly default.
            /// </summary>
            [JsonProperty("MainPage.Node.Paste.Confirm")]
            public string NavigationImageConfirm = DefaultNavigationImageConfirm;
			
			/// <summary>
			/// The default is the same file as the login password field image, but it can be
			/// overridden separately under its own key.
			/// </summary>
			[JsonProperty("PinValidationPage.PinEntry.Image")]
            public string ValidationPinPageImageEntryImage = DefaultValidationPinPageImageEntryImage;
			
			[JsonProperty("DocumentViewerPage.iOS.Share.Image")]
            public string DocumentViewerPageShareButtonImage = DefaultDocumentViewerPageShareButtonImage;

            /// <summary>
            /// The reset password images have literal defaults written here, not consts at the top,
            /// so no named class-level default exists for them.
            /// </summary>
            [JsonProperty("ResetPasswordPage.RoundedGreenArrow")]
            public string RoundedGreenArrow = "round_green_arrow.png";

            [JsonProperty("ResetPasswordPage.RoundedBlueLock")]
            public string RoundedBlueLock = "round_blue_lock.png";
            
            [JsonProperty("AccountPage.Menu.Image")]
            public string MenuImageAccount = DefaultAccountPageMenuImage;
            
            /// <summary>
            /// Unlike the other defaults, this one comes from Branding.Images and is read each time
            /// a BrandingImages is constructed, not fixed when the code is compiled.
            /// </summary>
            [JsonProperty("Footer.ULKey.Button.Image")]
            public string UlKeyRegistration_Inactive = Branding.Images.UlKeyRegistration_Inactive;
            
            [JsonProperty("General.Navigation.CloseModelPage.Button.Image")]
            public string ToolbarItemImageClose = DefaultToolbarItemImageClose; 
            
            [JsonProperty("General.Controls.CustomCheckbox.UntickedImage")]
            public string CustomCheckBoxImageUnticked = DefaultCustomCheckBoxImageUnticked;

            [JsonProperty("General.Controls.CustomCheckbox.TickedImage")]
            public string CustomCheckBoxImageTicked = DefaultCustomCheckBoxImageTicked;

            /// <summary>
            /// The default is a prepared image file. The transparency comes from the asset, not
            /// from a colour value in this bundle.
            /// </summary>
            [JsonProperty("General.Transparent.Black.60.Percent")]
            public string TransparentBlackBackground60 = "transparent_60.png";

            /// <summary>
            /// Upload key menu image with a literal default, bound under UploadKey.Menu.Image. Its
            /// caption is the texts key UploadKey.Menu.Title.Text.
            /// </summary>
            [JsonProperty("UploadKey.Menu.Image")]
            public string MenuUploadKey = "menu_qrcode.png";
        }




/// <summary>
/// UI texts and feature switches. The field initializers can use the private consts of the
/// enclosing class because nested types can see private members of their outer type.
/// </summary>
public class BrandingTexts
{
    
    //NEW ENTRIES

    //SETNEWUSERNAMEPAGE
//ENTRY PLACEHOLDERS
    [JsonProperty("SetNewUsername.SetNewUsernameTextUsernameEntryPlaceholder")]
    public string SetNewUsernameTextUsernameEntryPlaceholder = DefaultSetNewUsernameTextUsernameEntryPlaceholder;


    /// <summary>
    /// The username form block has seven fields: two placeholders, the two checkbox parts, a
    /// button, the main text and the title. All seven read public static readonly defaults when
    /// each BrandingTexts is constructed.
    /// </summary>
    [JsonProperty("SetNewUsername.SetNewUsernameTextUsernameConfirmEntryPlaceholder")]
    public string SetNewUsernameTextUsernameConfirmEntryPlaceholder = DefaultSetNewUsernameTextUsernameConfirmEntryPlaceholder;

//CHECKBOX
    [JsonProperty("SetNewUsername.SetNewUsernameAgreeText")]
    public string SetNewUsernameAgreeText = DefaultSetNewUsernameAgreeText;

    [JsonProperty("SetNewUsername.SetNewUsernameEULAText")]
    public string SetNewUsernameEULAText = DefaultSetNewUsernameEULAText;

//BUTTON TEXT 'NEXT'
    [JsonProperty("SetNewUsername.SetNewUsernameNextButtonText")]
    public string SetNewUsernameNextButtonText = DefaultSetNewUsernameNextButtonText;

//MAIN TEXT LABEL TEXT
    [JsonProperty("SetNewUsername.SetNewUsernameMainText")]
    public string SetNewUsernameMainText = DefaultSetNewUsernameMainText;

//TITLE TEXT
    [JsonProperty("SetNewUsername.SetNewUsernameScreenTitleText")]
    public string SetNewUsernameScreenTitleText = DefaultSetNewUsernameScreenTitleText;


    //SETNEWPASSWORDPAGE
//ENTRY PLACEHOLDERS
    [JsonProperty("SetNewPassword.SetNewPasswordTextEnterUsernamePlaceholder")]
    public string SetNewPasswordTextEnterUsernamePlaceholder = DefaultSetNewPasswordTextEnterUsernamePlaceholder;

    /// <summary>
    /// The password form block has six fields, all bound under SetNewPassword. plus the field name.
    /// They read the public static readonly defaults declared near the top.
    /// </summary>
    [JsonProperty("SetNewPassword.SetNewPasswordTextPasswordEntryPlaceholder")]
    public string SetNewPasswordTextPasswordEntryPlaceholder = DefaultSetNewPasswordTextPasswordEntryPlaceholder;

    [JsonProperty("SetNewPassword.SetNewPasswordTextConfirmPasswordEntryPlaceholder")]
    public string SetNewPasswordTextConfirmPasswordEntryPlaceholder = DefaultSetNewPasswordTextConfirmPasswordEntryPlaceholder;

//MAIN TEXT LABEL TEXT
    [JsonProperty("SetNewPassword.SetNewPasswordMainText")]
    public string SetNewPasswordMainText = DefaultSetNewPasswordMainText;


//TITLE TEXT
    [JsonProperty("SetNewPassword.SetNewPasswordTextScreenTitle")]
    public string SetNewPasswordTextScreenTitle = DefaultSetNewPasswordTextScreenTitle;

//CHANGE PASSWORD BUTTON TEXT
    [JsonProperty("SetNewPassword.SetNewPasswordTextChangePassword")]
    public string SetNewPasswordTextChangePassword = DefaultSetNewPasswordTextChangePassword;

    //ACCEPTEULAPAGE

//TITLE TEXT
    [JsonProperty("AcceptEULA.AcceptEULATextScreenTitle")]
    public string AcceptEULATextScreenTitle = DefaultAcceptEULATextScreenTitle;


//MAIN TEXT
    [JsonProperty("AcceptEULA.AcceptEULATextButton")]
    public string AcceptEULATextButton = DefaultAcceptEULATextButton;

    [JsonProperty("AcceptEULA.AcceptEULAMainText")]
    public string AcceptEULAMainText = DefaultAcceptEULAMainText;
    
        
    /// <summary>
    /// External-app failure pair with literal defaults rather than consts, bound under
    /// Alert.ExternalApp.CantFindExternalApp. Its title reads "Error" like the generic error title
    /// but is a separate key.
    /// </summary>
    [JsonProperty("Alert.ExternalApp.CantFindExternalApp.Title")]
    public string AlertTitleCantOpenExternalApp = "Error";

    [JsonProperty("Alert.ExternalApp.CantFindExternalApp.Message")]
    public string AlertTextCantOpenExternalApp = "Failed to open file in external app. Please contact support.";

    /// <summary>
    /// Prompt for the encryption password, bound under Encryption.EnterPassword.Message and .Title.
    /// The switch that keeps this password has its caption under a SettingsPage key.
    /// </summary>
    [JsonProperty("Encryption.EnterPassword.Message")]
    public string CryptoRequestPasswordMessage = "Enter your encryption password.";
            
    [JsonProperty("Encryption.EnterPassword.Title")]
    public string CryptoRequestPasswordTitle = "Encryption Password";
        
    [JsonProperty("LoadingLabel.Text")]
    public string LoadingLabel = "Loading...";
    
    [JsonProperty("OpenIn.Share.Text")]
    public string OpenInShareText = "Share";
    
    [JsonProperty("OpenIn.App.Text")]
    public string OpenInExternalAppText = "Open with external App";
    
    /// <summary>
    /// Offline mode texts sit in the texts group under OfflineMode, while the offline login texts
    /// sit in the images group. Feature.OfflineMode further down defaults to "false".
    /// </summary>
    [JsonProperty("OfflineMode.Text")]
    public string OfflineModeText = "Offline available";

    [JsonProperty("OfflineMode.EncryptedFileError.Title")]
    public string OfflineEncryptedFileErrorTitle = "Security";

    [JsonProperty("OfflineMode.EncryptedFileError.Message")]
    public string OfflineEncryptedFileErrorMessage = "Can't decrypt files in offline mode. Please connect to the Internet.";

    /// <summary>
    /// Caption for the Touch ID switch on the settings page. Feature.TouchId defaults to "false"
    /// and sits with the other switches below.
    /// </summary>
    [JsonProperty("SettingsPage.TouchId.Label")]
    public string UseTouchId = "Use Touch ID";
        
    /// <summary>
    /// Feature switches are stored as the strings "true" and "false", not as bool. Every reader has
    /// to parse or compare the text, and a bundle must supply them in a form that parsing accepts.
    /// </summary>
    [JsonProperty("Feature.PhotoQueue")]
    public string FeaturePhotoQueue = "false";
    
    [JsonProperty("Feature.MobileFirst")]
    public string FeatureMobileFirst = "false";
     
    /// <summary>
    /// Two independent switches, named for the product icon and the product text on the login page.
    /// Both default to "true", and each is set by its own key.
    /// </summary>
    [JsonProperty("Feature.LoginPage.ProductIcon.Visible")]
    public string FeatureLoginPageProductIcon = "true";
    
    [JsonProperty("Feature.LoginPage.ProductText.Visible")]
    public string FeatureLoginPageProductText = "true";
    
    [JsonProperty("Feature.LoginPage.BackgroundImage")]
    public string FeatureLoginPageBackgroundImage = "false";

    /// <summary>
    /// Feature.UploadSync defaults to "false". The SettingsPage.Sync and UploadStatsPage texts
    /// still get their defaults, because every field is filled at construction whatever the
    /// switches say.
    /// </summary>
    [JsonProperty("Feature.UploadSync")]
    public string FeatureUploadSync = "false";
      
    /// <summary>
    /// Of the 27 Feature switches in this class, 12 default to "true": the two login product
    /// switches, Settings, FooterUploadsButton, ShareLink, SDS, SearchBar, ButtonRoundedCorners,
    /// ButtonBorder, ResetPassword, Host.Visible and AuthenticationType.Visible. The other 15
    /// default to "false".
    /// </summary>
    [JsonProperty("Feature.Settings")]
    public string FeatureSettings = "true";
    
    /// <summary>
    /// Footer switches: the UL key button defaults to off, the uploads button to on and the
    /// take-picture button to off. The UL key button's image is the images key
    /// Footer.ULKey.Button.Image, and its action sheet texts sit under FooterWithUploadKeyButton.
    /// </summary>
    [JsonProperty("Feature.FooterWithUploadKeyButton")]
    public string FeatureFooterWithUploadKeyButton = "false";
    
    [JsonProperty("Feature.FooterUploadsButton")]
    public string FeatureFooterUploadsButton = "true";
    
    [JsonProperty("Feature.FooterTakePictureButton")]
    public string FeatureFooterTakePictureButton = "false";
    
    [JsonProperty("Feature.CreateSubroom")]
    public string FeatureCreateSubroom = "false";
    
    /// <summary>
    /// Feature.Registration defaults to "false". The registration texts under RegistrationCodePage,
    /// RegistrationCredentialsPage and Registration.Alert are filled regardless.
    /// </summary>
    [JsonProperty("Feature.Registration")]
    public string FeatureRegistration = "false";

    [JsonProperty("Feature.UlKeysOverview")]
    public string FeatureUlKeysOverview = "false";
    
    [JsonProperty("Feature.MarketingBanner")]
    public string FeatureMarketingBanner = "false";
    
    [JsonProperty("Feature.ShareLink")]
    public string FeatureShareLink = "true";
    
    /// <summary>
    /// Defaults to "true" while Feature.EVRARIX defaults to "false". A bundle that switches products
    /// has to set both keys.
    /// </summary>
    [JsonProperty("Feature.SDS")]
    public string FeatureSDS = "true";

    [JsonProperty("Feature.EVRARIX")]
    public string FeatureEVRARIX = "false";
    
    [JsonProperty("Feature.SearchBar")]
    public string FeatureSearchBar = "true";   
    
    [JsonProperty("Feature.ButtonRoundedCorners")]
    public string FeatureButtonRoundedCorners = "true";
    
    [JsonProperty("Feature.DownloadWholeFolder")]
    public string FeatureDownloadWholeFolder = "false";
    
    [JsonProperty("Feature.ButtonBorder")]
    public string FeatureButtonBorder = "true";  
    
    /// <summary>
    /// Defaults to "true" and sits beside the ResetPasswordPage texts and images. The EVRARIX login
    /// page's password-forgotten text has a separate key, EVRARIX.LoginPage.ResetPassword.Text.
    /// </summary>
    [JsonProperty("Feature.ResetPassword")]
    public string FeatureResetPassword = "true";            
    
    
    [JsonProperty("Feature.OfflineMode")]
    public string FeatureOfflineMode = "false";    

    [JsonProperty("Feature.TouchId")]
    public string FeatureTouchId = "false";     

    [JsonProperty("Feature.MultimediaIntegration")]
    public string FeatureMultimediaIntegration = "false";  

    /// <summary>
    /// Visibility switches for the host entry and the authentication type choice on the login page;
    /// both default to "true". Their captions are LoginPage.ServerEntry.Text and the flat
    /// LoginPageTextAuthTypesLabel key.
    /// </summary>
    [JsonProperty("Feature.Host.Visible")]
    public string FeatureHostVisible = "true";       
    
    [JsonProperty("Feature.AuthenticationType.Visible")]
    public string FeatureAuthenticationTypeVisible = "true";

    [JsonProperty("DefaultRemoteService.Alert.NoPermission.CreateFolder.Message")]
    public string RemoteErrorNoPermissionToCreateFolderMessage = DefaultRemoteErrorNoPermissionToCreateFolderMessage;   
    
    [JsonProperty("DefaultRemoteService.Alert.NoPermission.CreateFolder.Title")]
    public string RemoteErrorNoPermissionToCreateFolderTitle = DefaultRemoteErrorNoPermissionToCreateFolderTitle;  
    
    [JsonProperty("DefaultRemoteService.Alert.NoPermission.CreateRoom.Message")]
    public string RemoteErrorNoPermissionToCreateRoomMessage = DefaultRemoteErrorNoPermissionToCreateRoomMessage;   
    
    [JsonProperty("DefaultRemoteService.Alert.NoPermission.CreateRoom.Title")]
    public string RemoteErrorNoPermissionToCreateRoomTitle = DefaultRemoteErrorNoPermissionToCreateRoomTitle;  


    [JsonProperty("DefaultRemoteService.Alert.DefaultError.Title")]
    public string AlertTextErrorTitle = DefaultAlertTextErrorTitle;   
    
    [JsonProperty("DefaultRemoteService.Alert.DefaultError.Message")]
    public string RemoteGeneralErrorTextMessage = DefaultRemoteGeneralErrorTextMessage;    
            
    [JsonProperty("DefaultRemoteService.Alert.DownloadFailed.Title")]
    public string RemoteErrorCantDownloadFileTextTitle = DefaultRemoteErrorCantDownloadFileTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.DownloadFailed.Message")]
    public string RemoteErrorCantDownloadFileTextMessage = DefaultRemoteErrorCantDownloadFileTextMessage;

    /// <summary>
    /// Extra download message for a hash mismatch. It has a literal default and no title key of its
    /// own.
    /// </summary>
    [JsonProperty("DefaultRemoteService.Alert.DownloadFailed.HashesNotSame.Message")]
    public string RemoteErrorCantDownloadFileHashesNotSameMessage = "File could not be downloaded. Maybe it's damaged.";

    [JsonProperty("DefaultRemoteService.Alert.UploadFailed.Title")]
    public string RemoteErrorUploadFailedTextTitle = DefaultRemoteErrorUploadFailedTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.UploadFailed.Message")]
    public string RemoteErrorUploadFailedTextMessage = DefaultRemoteErrorUploadFailedTextMessage;

    /// <summary>
    /// The no-permission upload pair uses the RemoteError prefix, not DefaultRemoteService.Alert
    /// like the other upload failure texts, so a bundle needs both prefixes to cover every upload
    /// alert. Its title reads "Upload failed" like DefaultRemoteErrorUploadFailedTextTitle but is
    /// separate.
    /// </summary>
    [JsonProperty("RemoteError.UploadFailed.NoPermissionText.Message")]
    public string RemoteErrorUploadFailedNoPermissionTextMessage = "No Permission to upload file.";
    
    [JsonProperty("RemoteError.UploadFailed.NoPermissionText.Title")]
    public string RemoteErrorUploadFailedNoPermissionTextTitle = "Upload failed";
    
    /// <summary>
    /// UL key lookup failure pair with literal defaults. The invalid UL key pair below takes its
    /// defaults from Branding.Texts instead.
    /// </summary>
    [JsonProperty("RemoteError.NoCustomerFoundForUlKey.Message")]
    public string RemoteErrorNoCustomerFoundForUlKeyMessage = "No customer found for given UL Key";
    
    [JsonProperty("RemoteError.NoCustomerFoundForUlKey.Title")]
    public string RemoteErrorNoCustomerFoundForUlKeyTitle = "Customer not found";
    
    /// <summary>
    /// Both UL Key error texts take their defaults from Branding.Texts when the object is created,
    /// so they follow whatever Branding holds at that moment.
    /// </summary>
    [JsonProperty("RemoteError.InvalidUlKey.Title")]
    public string RemoteErrorInvalidUlKeyTitle = Branding.Texts.RemoteErrorInvalidUlKeyTitle;
    
    [JsonProperty("RemoteError.InvalidUlKey.Message")]
    public string RemoteErrorInvalidUlKeyMessage = Branding.Texts.RemoteErrorInvalidUlKeyMessage;
    
    /// <summary>
    /// Upload limit pairs for file count and file size. Both titles read "Upload Failed" with a
    /// capital F, unlike the "Upload failed" titles elsewhere, and neither message has a slot for
    /// the limit.
    /// </summary>
    [JsonProperty("RemoteError.MaximumNumberOfFilesReached.Message")]
    public string RemoteErrorMaximumNumberOfFilesReachedMessage = "Maximum allowed number of files reached.";
    
    [JsonProperty("RemoteError.MaximumNumberOfFilesReached.Title")]
    public string RemoteErrorMaximumNumberOfFilesReachedTitle = "Upload Failed";                                              
    
    [JsonProperty("RemoteError.MaximumSizeOfFilesReached.Message")]
    public string RemoteErrorMaximumSizeOfFilesReachedMessage = "Maximum file size reached.";
    
    [JsonProperty("RemoteError.MaximumSizeOfFilesReached.Title")]
    public string RemoteErrorMaximumSizeOfFilesReachedTitle = "Upload Failed";

    [JsonProperty("DefaultRemoteService.Alert.CantGetNodes.Title")]
    public string RemoteErrorCouldNotGetNodesTextTitle = DefaultRemoteErrorCouldNotGetNodesTextTitle;

    [JsonProperty("DefaultRemoteService.Alert.CantGetNodes.Message")]
    public string RemoteErrorCouldNotGetNodesTextMessage = DefaultRemoteErrorCouldNotGetNodesTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.CantGetNode.Title")]
    public string RemoteErrorCouldNotGetNodeTextTitle = DefaultRemoteErrorCouldNotGetNodeTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.CantGetNode.Message")]
    public string RemoteErrorCouldNotGetNodeTextMessage = DefaultRemoteErrorCouldNotGetNodeTextMessage;

    [JsonProperty("DefaultRemoteService.Alert.NameEmpty.Message")]
    public string RemoteErrorNameEmptyTextMessage = DefaultRemoteErrorNameEmptyTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.NameEmpty.Title")]
    public string RemoteErrorNameEmptyTextTitle = DefaultRemoteErrorNameEmptyTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.NameInvalid.Message")]
    public string RemoteErrorInvalidNameTextMessage = DefaultRemoteErrorInvalidNameTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.NameInvalid.Title")]
    public string RemoteErrorInvalidNameTextTitle = DefaultRemoteErrorInvalidNameTextTitle;

    [JsonProperty("DefaultRemoteService.Alert.CantGetPermissionsForRoom.Title")]
    public string RemoteErrorCantGetPermissionsForRoomTitle = DefaultRemoteErrorCantGetPermissionsForRoomTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.CantGetPermissionsForRoom.Message")]
    public string RemoteErrorCantGetPermissionsForRoomMessage = DefaultRemoteErrorCantGetPermissionsForRoomMessage;


    [JsonProperty("DefaultRemoteService.Alert.InvalidClassification.Message")]
    public string RemoteErrorInvalidClassificationTextMessage = DefaultRemoteErrorInvalidClassificationTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.InvalidClassification.Title")]
    public string RemoteErrorInvalidClassificationTextTitle = DefaultRemoteErrorInvalidClassificationTextTitle;


    [JsonProperty("DefaultRemoteService.Alert.MaxNameLength.Message")]
    public string RemoteErrorMaxNameLengthTextMessage = DefaultRemoteErrorMaxNameLengthTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.MaxNameLength.Title")]
    public string RemoteErrorMaxNameLengthTextTitle = DefaultRemoteErrorMaxNameLengthTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.ItemAlreadyExists.Message")]
    public string RemoteErrorAlreadyExistsTextMessage = DefaultRemoteErrorAlreadyExistsTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.ItemAlreadyExists.Title")]
    public string RemoteErrorAlreadyExistsTextTitle = DefaultRemoteErrorAlreadyExistsTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.ItemNotExists.Message")]
    public string RemoteErrorItemNotExistsTextMessage = DefaultRemoteErrorItemNotExistsTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.ItemNotExists.Title")]
    public string RemoteErrorItemNotExistsTextTitle = DefaultRemoteErrorItemNotExistsTextTitle;  


    [JsonProperty("DefaultRemoteService.Alert.PreconfigurationNeccessary.Title")]
    public string RemoteErrorPreconfigurationNeccessaryTextTitle = DefaultRemoteErrorPreconfigurationNeccessaryTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.PreconfigurationNeccessary.Message")]
    public string RemoteErrorEulaPreconfigurationNeccessaryTextMessage = DefaultRemoteErrorEulaPreconfigurationNeccessaryTextMessage;

    [JsonProperty("DefaultRemoteService.Alert.CopyFailed.FromEncryptedRoom.Message")]
    public string RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextMessage = DefaultRemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextMessage;

    [JsonProperty("DefaultRemoteService.Alert.CopyFailed.FromEncryptedRoom.Title")]
    public string RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextTitle = DefaultRemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextTitle;

    [JsonProperty("DefaultRemoteService.Alert.CopyFailed.ToEncryptedRoom.Message")]
    public string RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage = DefaultRemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage;

    [JsonProperty("DefaultRemoteService.Alert.CopyFailed.ToEncryptedRoom.Title")]
    public string RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle = DefaultRemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.SpaceFull.Message")]
    public string RemoteErrorNoFreeStorageTextMessage = DefaultRemoteErrorNoFreeStorageTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.SpaceFull.Title")]
    public string RemoteErrorNoFreeStorageTextTitle = DefaultRemoteErrorNoFreeStorageTextTitle;  
    
    [JsonProperty("DefaultRemoteService.Alert.Conflict.Message")]
    public string RemoteErrorCopyConflictTextMessage = DefaultRemoteErrorCopyConflictTextMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.Conflict.Title")]
    public string RemoteErrorCopyConflictTextTitle = DefaultRemoteErrorCopyConflictTextTitle;
    
    
    [JsonProperty("DefaultRemoteService.ShareMail.Subject")]
    public string ShareMailSubject = DefaultShareMailSubject;
    
    [JsonProperty("DefaultRemoteService.ShareMail.Body")]
    public string ShareMailBody = DefaultShareMailBody;

    [JsonProperty("DefaultRemoteService.Share.PasswordNotSecure.Message")]
    public string RemoteErrorPasswordNotSecureTextMessage = DefaultRemoteErrorPasswordNotSecureTextMessage;    
    
    [JsonProperty("DefaultRemoteService.Share.PasswordNotSecure.Title")]
    public string RemoteErrorPasswordNotSecureTextTitle = DefaultRemoteErrorPasswordNotSecureTextTitle;     
    
    [JsonProperty("DefaultRemoteService.CantShareEncryptedFile.Message")]
    public string RemoteErrorShareInCryptoNotAllowedTextMessage = DefaultRemoteErrorShareInCryptoNotAllowedTextMessage;
    
    [JsonProperty("DefaultRemoteService.CantShareEncryptedFile.Title")]
    public string RemoteErrorShareInCryptoNotAllowedTextTitle = DefaultRemoteErrorShareInCryptoNotAllowedTextTitle;
    
    [JsonProperty("DefaultRemoteService.NoValidMail.Message")]
    public string RemoteErrorNoValidMailTextMessage = DefaultRemoteErrorNoValidMailTextMessage;
    
    [JsonProperty("DefaultRemoteService.NoValidMail.Title")]
    public string RemoteErrorNoValidMailTextTitle = DefaultRemoteErrorNoValidMailTextTitle;



    [JsonProperty("DefaultRemoteService.Alert.DecryptFile.Failed.Title")]
    public string DecryptionFailedTitle = DefaultDecryptionFailedTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.DecryptFile.Failed.Message")]
    public string CryptFileDecryptionFailedMessage = DefaultCryptFileDecryptionFailedMessage;

    [JsonProperty("DefaultRemoteService.Alert.DecryptionPrivateKey.Failed.Message")]
    public string DecryptionFailedCantDecrpytPrivateKeyMessage = DefaultDecryptionFailedCantDecrpytPrivateKeyMessage;

    [JsonProperty("DefaultRemoteService.Alert.CantDecryptFileKey.Message")]
    public string DecryptionFailedCantDecryptFileKeyMessage = DefaultDecryptionFailedCantDecryptFileKeyMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.UserKeyNotFound.Message")]
    public string RemoteErrorCryptUserKeyNotFoundMessage = DefaultRemoteErrorCryptUserKeyNotFoundMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.FileKeyNotFound.Message")]
    public string RemoteErrorCryptFileKeyNotFoundMessage = DefaultRemoteErrorCryptFileKeyNotFoundMessage;
    
    [JsonProperty("DefaultRemoteService.Alert.EncryptFile.Failed.Title")]
    public string EncryptionFailedTitle = DefaultEncryptionFailedTitle;
    
    [JsonProperty("DefaultRemoteService.Alert.EncryptFile.Failed.Message")]
    public string CryptFileEncryptionFailedMessage = DefaultCryptFileEncryptionFailedMessage;


    /// <summary>
    /// Upload key texts, bound under UploadKey.Menu.Title.Text and the UploadKeyPage keys. The menu
    /// image for the same entry is UploadKey.Menu.Image in the images group.
    /// </summary>
    [JsonProperty("UploadKey.Menu.Title.Text")]
    public string MenuUploadKeyText = "My UL Key";

    [JsonProperty("UploadKeyPage.NoKey.Text")]
    public string NoUlKey = "No UL Key for your account";

    [JsonProperty("UploadKeyPage.Description.Text")]
    public string UlKeyDescription = "Let a friend scan this code to receive a file.";

    [JsonProperty("NodeList.FirstDetail.Text")]
    public string NodeListFirstDetailText = DefaultNodeListFirstDetailText;

    /// <summary>
    /// The singular form already contains the number 1 and has no slot. The plural form takes the
    /// count, so 5 gives "- 5 Nodes". An override of the plural text must keep {0}.
    /// </summary>
    [JsonProperty("NodeList.FileCountSingular.Text")]
    public string NodeListSecondDetailFileCountTextSingular = DefaultNodeListSecondDetailFileCountTextSingular; 
    
    [JsonProperty("NodeList.FileCountPlural.Text")]
    public string NodeListSecondDetailFileCountTextPlural = DefaultNodeListSecondDetailFileCountTextPlural; 

    [JsonProperty("NodeList.Changed.Text")]
    public string NodeListSecondDetailChangedText = "Changed: ";

    /// <summary>
    /// {0} is the number of uploaded files, for example 3 gives "Data Space: 3 files uploaded in
    /// background."
    /// </summary>
    [JsonProperty("BackgroundUpload.Notification.UploadedFiles")]
    public string BackgroundUploadNotificationUploadedFiles = DefaultBackgroundUploadNotificationUploadedFiles;

    [JsonProperty("BackgroundUpload.Notification.AlreadyUpToDate")]
    public string BackgroundUploadNotificationAlreadyUpToDate = DefaultBackgroundUploadNotificationAlreadyUpToDate;

    /// <summary>
    /// Quicklinks page texts with literal defaults. The enter-UL-key prompt has separate keys for
    /// the button, title, text and placeholder, so a full translation has to override all four.
    /// </summary>
    [JsonProperty("QuicklinksPage.EnterUlKey")]
    public string QuicklinksPageEnterUlKey = "Enter UL Key";

    [JsonProperty("QuicklinksPage.ScanUlKey")]
    public string QuicklinksPageScanULKey = "Scann QR Code";
    
    /// <summary>
    /// Same default as FooterWithUploadKeyButtonImportFromTemplate, but the two are read from
    /// different keys.
    /// </summary>
    [JsonProperty("QuicklinksPage.ImportFromTemplate")]
    public string QuicklinksPageImportFromTemplate = "Import from template";
           
    [JsonProperty("QuicklinksPage.Title")]
    public string QuicklinksPageTitle = "Quicklinks";
    
    [JsonProperty("QuicklinksPage.NoAccount")]
    public string QuicklinksPageNoAccount = "No account?";
    
    [JsonProperty("QuicklinksPage.EnterUlKey.Text")]
    public string QuicklinksPageEnterUlKeyText = "Please enter your UL Key";

    [JsonProperty("QuicklinksPage.EnterUlKey.Title")]
    public string QuicklinksPageEnterUlKeyTitle = "Enter UL Key";
    
    [JsonProperty("QuicklinksPage.EnterUlKey.Placeholder")]
    public string QuicklinksPageEnterUlKeyPlaceholder = "UL Key";    
    

    /// <summary>
    /// Registration code page texts. The step title below is the only default in this class with
    /// two format slots.
    /// </summary>
    [JsonProperty("RegistrationCodePage.ChooseActivationType")]
    public string RegistrationCodePageChooseActivationType = "Choose Activation Type";

    /// <summary>
    /// A format string with two slots, the current step and the total. For example, step 2 of 3
    /// gives "Register Step 2 / 3". An override has to keep both {0} and {1}.
    /// </summary>
    [JsonProperty("RegistrationCodePage.RegistrationStep.Title")]
    public string RegistrationCodePageRegistrationStepTitle = "Register Step {0} / {1}";

    [JsonProperty("RegistrationCodePage.ScanQRCode")]
    public string RegistrationCodePageScanQRCode = "Scan QR Code";

    [JsonProperty("RegistrationCodePage.AlreadyHaveAccount")]
    public string RegistrationCodePageAlreadyHaveAccount = "Already hava an account?";

    /// <summary>
    /// The button text and the alert title both default to "Enter Code". They are bound under
    /// RegistrationCodePage.Button.EnterQRCode and RegistrationCodePage.Alert.EnterQRCode.Title.
    /// </summary>
    [JsonProperty("RegistrationCodePage.Button.EnterQRCode")]
    public string RegistrationCodePageEnterQRCode = "Enter Code";

    [JsonProperty("RegistrationCodePage.Alert.EnterQRCode.Title")]
    public string RegistrationCodePageEnterQRCodeAlertTitle = "Enter Code";
    
    [JsonProperty("RegistrationCodePage.Alert.EnterQRCode.Message")]
    public string RegistrationCodePageEnterQRCodeAlertMessage = "Please enter your code.";
    
    [JsonProperty("RegistrationCodePage.Alert.EnterQRCode.Placeholder")]
    public string RegistrationCodePageEnterQRCodeAlertPlaceholder = "Code"; 
    
    /// <summary>
    /// Placeholders for the registration form and its register button, each under
    /// RegistrationCredentialsPage. The salutation picker title uses the same prefix further down.
    /// </summary>
    [JsonProperty("RegistrationCredentialsPage.Mail.Placeholder")]
    public string RegistrationCredentialsPageMail = "Mail";

    [JsonProperty("RegistrationCredentialsPage.Name.Placeholder")]
    public string RegistrationCredentialsPageName = "Name";

    [JsonProperty("RegistrationCredentialsPage.LastName.Placeholder")]
    public string RegistrationCredentialsPageLastName = "Last Name";

    [JsonProperty("RegistrationCredentialsPage.Register.Button.Text")]
    public string RegistrationCredentialsPageRegisterButtonText = "Register";

    /// <summary>
    /// Registration alert pairs under Registration.Alert for invalid credentials, invalid mail and
    /// an unreadable QR code. Each has a title and a message key.
    /// </summary>
    [JsonProperty("Registration.Alert.InvalidCredentials.Message")]
    public string RegistrationInvalidCredentialsMessage = "Credentials invalid. Please enter valid user credentials.";

    [JsonProperty("Registration.Alert.InvalidCredentials.Title")]
    public string RegistrationInvalidCredentialsTitle = "Invalid credentials";

    [JsonProperty("Registration.Alert.InvalidMail.Title")]
    public string RegistrationInvalidMailTitle = "Invalid Mail";
    
    [JsonProperty("Registration.Alert.InvalidMail.Message")]
    public string RegistrationInvalidMailMessage = "Mail invalid. Please enter a valid mail address.";

    [JsonProperty("Registration.Alert.CantReadQR.Title")]
    public string RegistrationCantReadQRTitle = "Error";

    [JsonProperty("Registration.Alert.CantReadQR.Message")]
    public string RegistrationCantReadQRMessage = "Can't read QR Code";
    
    /// <summary>
    /// The square brackets are part of the stored text, and nothing in this class treats them
    /// specially.
    /// </summary>
    [JsonProperty("RegistrationPublishPage.AcceptLicense")]
    public string RegistrationPublishPageAcceptLicense = "You will confirm the [data privacy statement] and [terms of use] of ALDEFEN Cloudbox to go by registration!";
    
    [JsonProperty("RegistrationCredentialsPage.Picker.Salutation.Title")]
    public string RegistrationCredentialsPageSalutationPickerTitle = "Salutation";


	/// <summary>
	/// These five fields read public static readonly defaults from the top of the class, so those
	/// defaults can also be reached without a BrandingTexts instance.
	/// </summary>
	[JsonProperty("ResetPasswordPage.Title")]
    public string ResetPasswordPageTitle = DefaultResetPasswordPageTitle;

	[JsonProperty("ResetPasswordPage.PasswordForgotten")]
    public string ResetPasswordPagePasswordForgotten = DefaultResetPasswordPagePasswordForgotten;

	[JsonProperty("ResetPasswordPage.ResetPasswordDescription")]
    public string ResetPasswordPageResetPasswordDescription = DefaultResetPasswordPageResetPasswordDescription;

	[JsonProperty("ResetPasswordPage.ResetPasswordErrorText")]
    public string ResetPasswordErrorText = DefaultResetPasswordErrorText;

	[JsonProperty("ResetPasseordPage.ResetPasswordResetButtonText")]
    public string ResetPasswordResetButtonText = DefaultResetPasswordResetButtonText;
            

	/// <summary>
	/// Action sheet texts for the footer upload key button. The matching switch,
	/// Feature.FooterWithUploadKeyButton, defaults to "false".
	/// </summary>
	[JsonProperty("FooterWithUploadKeyButton.ActionSheet.Title")]
    public string FooterWithUploadKeyButtonActionSheetTitle = "Upload via:";

	[JsonProperty("FooterWithUploadKeyButton.EnterUploadKey.Text")]
    public string FooterWithUploadKeyButtonEnterUploadKeyText = "Enter UL Key";

	[JsonProperty("FooterWithUploadKeyButton.ScanUlKeyQR")]
    public string FooterWithUploadKeyButtonScanUlKeyQR = "Scan UL Key QR Code";

	[JsonProperty("FooterWithUploadKeyButton.ImportFromTemplate")]
    public string FooterWithUploadKeyButtonImportFromTemplate = "Import from template";    


    [JsonProperty("ConfirmationDialog.DeleteNode.Title")]
    public string AlertTitleDeletionConfirmation = DefaultAlertTitleDeletionConfirmation;
    
    /// <summary>
    /// {0} is filled with the name of the item being deleted, for example "Are you sure that you
    /// want to delete report.pdf?". An override must keep the slot.
    /// </summary>
    [JsonProperty("ConfirmationDialog.DeleteNode.Message")]
    public string AlertTextDeletionConfirmation = DefaultAlertTextDeletionConfirmation;
    
    
    [JsonProperty("Camera.Alert.GalleryUnavailable.Title")]
    public string CameraViewModelTextGalleryTitle = DefaultCameraViewModelTextGalleryTitle;

    [JsonProperty("Camera.Alert.PhotoGalleryUnavailable.Message")]
    public string CameraViewModelTextPhotoGalleryError = DefaultCameraViewModelTextPhotoGalleryError;

    [JsonProperty("Camera.Alert.VideoGalleryUnavailable.Message")]
    public string CameraViewModelTextVideoGalleryError = DefaultCameraViewModelTextVideoGalleryError;

    [JsonProperty("Camera.Alert.CameraUnavailable.Title")]
    public string CameraViewModelTextCameraTitle = DefaultCameraViewModelTextCameraTitle;

    [JsonProperty("Camera.Alert.CameraUnavailable.Message")]
    public string CameraViewModelTextCameraError = DefaultCameraViewModelTextCameraError; 

    [JsonProperty("Camera.Progress.Uploading.Text")]
    public string CameraViewModelProgressUploadingText = DefaultCameraViewModelProgressUploadingText; 
    
    
    /// <summary>
    /// Texts under the EVRARIX prefix, separate from the general login texts. Feature.EVRARIX
    /// defaults to "false".
    /// </summary>
    [JsonProperty("EVRARIX.LoginPage.CreateAccount.Text")]
    public string LoginPageTextCreateAccountButtonText = "Create Account";
    
    [JsonProperty("EVRARIX.LoginPage.ResetPassword.Text")]
    public string LoginPageTextPasswordForgotten = "Password forgotten?";
    
    /// <summary>
    /// {0} is the file count for the start notice, and the finished notice below uses the same
    /// slot.
    /// </summary>
    [JsonProperty("FileTransferHelper.Notification.Text.StartUpload")]
    public string FileTransferHelperNotificationTextStartUpload = DefaultFileTransferHelperNotificationTextStartUpload;
    
    [JsonProperty("FileTransferHelper.Notification.Text.FinishedUpload")]
    public string FileTransferHelperNotificationTextFinishedUpload = DefaultFileTransferHelperNotificationTextFinishedUpload;

   
    [JsonProperty("LoginPageTextAuthTypesLabel")]
    public string LoginPageTextAuthTypesLabel = DefaultLoginPageTextAuthTypesLabel;
    
    [JsonProperty("LoginPage.ProductTitle.Text")]
    public string LoginProductTitle = DefaultLoginProductTitle;
              
    [JsonProperty("LoginPage.ProductSubTitle.Text")]
    public string LoginProductSubTitle = DefaultLoginProductSubTitle;
    
    [JsonProperty("LoginPage.RememberUsername.Text")]
    public string LoginPageTextRememberUsername = DefaultLoginPageTextRememberUsername;
    
    [JsonProperty("LoginPage.RememberUsernameAndPassword.Text")]
    public string LoginPageTextRememberCredentials = DefaultLoginPageTextRememberCredentials;

    [JsonProperty("LoginPage.ServerEntry.Text")]
    public string LoginPageTextHostEntryPlaceholder = DefaultLoginPageTextHostEntryPlaceholder;

    [JsonProperty ("LoginPage.PasswordEntry.Text")]
    public string LoginPageTextPasswordEntryPlaceholder = DefaultLoginPageTextPasswordEntryPlaceholder;

    [JsonProperty("LoginPage.UserEntry.Text")]
    public string LoginPageTextUsernameEntryPlaceholder = DefaultLoginPageTextUserEntryPlaceholder;

    [JsonProperty("LoginPage.LoginButton.Text")]
    public string ButtonTextLogin = DefaultButtonTextLogin;

    [JsonProperty("LoginPage.Title")]
    public string LoginPageTextTitle = DefaultLoginPageTextTitle;

    /// <summary>
    /// Names of the three authentication methods, with literal defaults under
    /// LoginPage.AuthMethod.Sql, .AD and .Radius. The key names the method, while the Sql default
    /// reads "Mail Address".
    /// </summary>
    [JsonProperty("LoginPage.AuthMethod.Sql")]
    public string LoginPageAuthTypeSql = "Mail Address";

    [JsonProperty("LoginPage.AuthMethod.AD")]
    public string LoginPageAuthTypeActiveDirectory = "Active Directory";

    [JsonProperty("LoginPage.AuthMethod.Radius")]
    public string LoginPageAuthTypeActiveRadius = "Radius";

    [JsonProperty("LoginPage.Alert.CantConnectServer.Message")]
    public string AlertTextCantConnectServer = DefaultAlertTextCantConnectServer;

    [JsonProperty("LoginPage.Alert.CantConnectServer.Title")]
    public string AlertTitleCantConnectServer = DefaultAlertTitleCantConnectServer;

    [JsonProperty("LoginPage.Alert.InvalidUrl.Message")]
    public string AlertTextInvalidUrl = DefaultAlertTextInvalidUrl;

    [JsonProperty("LoginPage.Alert.InvalidUrl.Title")]
    public string AlertTitleInvalidUrl = DefaultAlertTitleInvalidUrl;

    [JsonProperty("LoginPage.Alert.EmptyUsername.Message")]
    public string AlertTextEmptyUsername = DefaultAlertTextEmptyUsername;

    [JsonProperty("LoginPage.Alert.EmptyUsername.Title")]
    public string AlertTitleEmptyUsername = DefaultAlertTitleEmptyUsername;

    [JsonProperty("LoginPage.Alert.EmptyPassword.Message")]
    public string AlertTextEmptyPassword = DefaultAlertTextEmptyPassword;

    [JsonProperty("LoginPage.Alert.EmptyPassword.Title")]
    public string AlertTitleEmptyPassword = DefaultAlertTitleEmptyPassword;

    [JsonProperty("LoginPage.Alert.RemoteService.InvalidCredentials.Title")]
    public string RemoteErrorInvalidCredentialsTextTitle = DefaultRemoteErrorInvalidCredentialsTextTitle;

    [JsonProperty("LoginPage.Alert.RemoteService.InvalidCredentials.Message")]
    public string RemoteErrorInvalidCredentialsTextMessage = DefaultRemoteErrorInvalidCredentialsTextMessage;

    /// <summary>
    /// The three account-locked titles (by admin, by expiration and by too many logins) share one
    /// default but have separate keys, so a bundle can word them differently.
    /// </summary>
    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByAdmin.Title")]
    public string RemoteErrorAccountIsLockedByAdminTextTitle = DefaultRemoteErrorAccountIsLockedTextTitle;
    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByAdmin.Message")]
    public string RemoteErrorAccountIsLockedByAdminTextMessage = DefaultRemoteErrorAccountIsLockedByAdminTextMessage;

    [JsonProperty("LoginPage.Alert.RemoteService.CantPasteNodeHere.Message")]
    public string RemoteErrorCantPasteHereMessage = DefaultRemoteErrorCantPasteHereMessage;

    [JsonProperty("LoginPage.Alert.RemoteService.CantPasteNodeHere.Title")]
    public string RemoteErrorCantPasteHereTitle = DefaultRemoteErrorCantPasteHereTitle;

    [JsonProperty("LoginPage.Alert.RemoteService.SessionExpired.Title")]
    public string RemoteErrorSessionExpiredTextTitle = DefaultRemoteErrorSessionExpiredTextTitle;

    [JsonProperty("LoginPage.Alert.RemoteService.SessionExpired.Message")]
    public string RemoteErrorSessionExpiredTextMessage = DefaultRemoteErrorSessionExpiredTextMessage;


    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByExpiration.Title")]
    public string RemoteErrorAccountIsLockedByExpirationTextTitle = DefaultRemoteErrorAccountIsLockedTextTitle;

    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByExpiration.Message")]
    public string RemoteErrorAccountIsLockedByExpirationTextMessage = DefaultRemoteErrorAccountIsLockedByExpirationTextMessage;

    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByToManyWrongLoginAttempts.Title")]
    public string RemoteErrorAccountIsLockedByToManyWrongLoginsTextTitle = DefaultRemoteErrorAccountIsLockedTextTitle;
    [JsonProperty("LoginPage.Alert.RemoteService.AccountIsLocked.ByToManyWrongLoginAttempts.Message")]
    public string RemoteErrorAccountIsLockedByToManyWrongLoginsTextMessage = DefaultRemoteErrorAccountIsLockedByToManyWrongLoginsTextMessage;


    [JsonProperty("LogoutPage.Menu.Text")]
    public string MenuLogoutText = DefaultMenuLogoutText;
    
    [JsonProperty("UploadsPage.NoFilesInQueue")]
    public string UploadPageNoFilesInQueue = "No Files in Queue";
            
    [JsonProperty("SettingsPage.ClearCache.Text")]
    public string ClearCacheText = "Clear Cache";

    [JsonProperty("SettingsPage.RememberEnryptionPassword.SwitchCellText")]
    public string SettingsPageRememberEncryptionPassword = DefaultSettingsPageRememberEncryptionPassword;
    
    [JsonProperty("SettingsPage.ChangePin.ButtonText")]
    public string SettingsPageChangePinButtonText = DefaultSettingsPageChangePinButtonText;

    [JsonProperty("SettingsPage.EnablePinProtection.ButtonText")]
    public string SettingsPageEnablePinProtectionButtonText = DefaultSettingsPageEnablePinProtectionButtonText;

    [JsonProperty("SettingsPage.DisablePinProtection.ButtonText")]
    public string SettingsPageDisablePinProtectionButtonText = DefaultSettingsPageDisablePinProtectionButtonText;
    
//PIN SECTION TITLE
    [JsonProperty("SettingsPage.SecuritySectionTitle.SectionText")]
    public string SettingsSecurityTitle = DefaultSettingsSecurityTitle;  
    
//PAGE TITLE
    [JsonProperty("SettingsPage.PageTitle.Text")]
    public string SettingsPageTitle = DefaultSettingsPageTitle;  
    
//PIN TIMER LABEL TEXT
    [JsonProperty("SettingsPage.PinTimer.CellLabelText")]
    public string SettingsPagePinTimerLabelText = DefaultSettingsPagePinTimerLabelText;   
    
//PIN TIMER LABEL TEXT NON
    [JsonProperty("SettingsPage.PinTimer.NonLabelText")]
    public string PinProtectionViewModelTimespanNone = DefaultPinProtectionViewModelTimespanNone;   
    
//PIN TIMER LABEL TEXT SECONDS
    [JsonProperty("SettingsPage.PinTimer.SecondsLabelText")]
    public string SettingsPagePinTimerSecondsLabelText = DefaultSettingsPagePinTimerSecondsLabelText;  
    
//PIN TIMER LABEL TEXT MINUTS
    [JsonProperty("SettingsPage.PinTimer.MinutesLabelText")]
    public string SettingsPagePinTimerMinutesLabelText = DefaultSettingsPagePinTimerMinutesLabelText;
    
//PIN TIMER LABEL TEXT HOURS
    [JsonProperty("SettingsPage.PinTimer.HoursLabelText")]
    public string SettingsPagePinTimerHoursLabelText = DefaultSettingsPagePinTimerHoursLabelText;                   

//PIN TIMER LABEL TEXT DAYS
    [JsonProperty("SettingsPage.PinTimer.DaysLabelText")]
    public string SettingsPagePinTimerDaysLabelText = DefaultSettingsPagePinTimerDaysLabelText;                        
    
//MENU TEXT
    [JsonProperty("SettingsPage.Menu.Text")]
    public string SettingsPageMenuText = DefaultSettingsPageTitle;
    
//SYNC LABEL TXT
    [JsonProperty("SettingsPage.Sync.EnableLabel")]
    public string SettingsPageEnableSyncLabel = DefaultSettingsPageEnableSyncLabel;  

//UPLOAD FOLDER LABEL TXT
    [JsonProperty("SettingsPage.Sync.UploadFolder.Label")]
    public string SettingsPageUploadFolderLabel = DefaultSettingsPageUploadFolderLabel;  

//UPLOAD SECTION TITLE
    [JsonProperty("SettingsPage.Sync.UploadSection.Title")]
    public string SettingsPageUploadSectionTitle = DefaultSettingsPageUploadSectionTitle; 

//ENABLE WLAN LABEL TXT
    [JsonProperty("SettingsPage.Sync.OnlyWlan.Label")]
    public string SettingsPageEnableSyncForWlanLabel = DefaultSettingsPageEnableSyncForWlanLabel; 

//ENABLE CHARGING LABEL TXT
    [JsonProperty("SettingsPage.Sync.OnlyIfCharging.Label")]
    public string SettingsPageEnableSyncForChargingLabel = DefaultSettingsPageEnableSyncForChargingLabel;  

//SYNC PERIOD LABEL TXT    
    [JsonProperty("SettingsPage.Sync.Period.Label")]
    public string SettingsPageSyncPeriodLabel = DefaultSettingsPageSyncPeriodLabel;       


    [JsonProperty("SettingsPage.Upload.Start.Label")]
    public string SettingsPageUploadStartLabel = "Save Settings";    


    [JsonProperty("SettingsPage.Upload.Stop.Label")]
    public string SettingsPageUploadStartRestartLabel = "Upload manuell starten";    

    /// <summary>
    /// Label and placeholder for the maximum upload size. The label names megabytes, but nothing in
    /// this class stores or checks the size value itself.
    /// </summary>
    [JsonProperty("SettingsPage.Upload.FileSize.Label")]
    public string SettingsPageUploadMaxFileSizeLabel = "Max Filesize in MB";  
    
    [JsonProperty("SettingsPage.Upload.FileSize.Placeholder")]
    public string SettingsPageUploadMaxFileSizePlaceholder = "Size";  
    
    /// <summary>
    /// Prompt offering to activate upload sync, bound under
    /// UploadPage.Upload.ActivationPrompt.Title and .Message. The message asks about going to the
    /// settings page.
    /// </summary>
    [JsonProperty("UploadPage.Upload.ActivationPrompt.Title")]
    public string UploadPageEnablePromptTitle = "Activate Upload Sync?";  
    
    [JsonProperty("UploadPage.Upload.ActivationPrompt.Message")]
    public string UploadPageEnablePromptMessage = "This page is to display uploads that are done by upload sync. Whould you like to go to settings page and activate this feature?";  
       
       
    /// <summary>
    /// Field side of the six sync period labels. Each key puts the period in its name, such as
    /// 5Minutes or 2Hours, before .Label.
    /// </summary>
    [JsonProperty("SettingsPage.Sync.Period.5Minutes.Label")]
    public string SettingsPageSyncPeriod5MinutesLabel = DefaultSettingsPageSyncPeriod5MinutesLabel;    
      
    [JsonProperty("SettingsPage.Sync.Period.30Minutes.Label")]
    public string SettingsPageSyncPeriod30MinutesLabel = DefaultSettingsPageSyncPeriod30MinutesLabel;     
        
    [JsonProperty("SettingsPage.Sync.Period.60Minutes.Label")]
    public string SettingsPageSyncPeriod60MinutesLabel = DefaultSettingsPageSyncPeriod60MinutesLabel;
            
    [JsonProperty("SettingsPage.Sync.Period.2Hours.Label")]
    public string SettingsPageSyncPeriod2HoursLabel = DefaultSettingsPageSyncPeriod2HoursLabel;      
        
    [JsonProperty("SettingsPage.Sync.Period.4Hours.Label")]
    public string SettingsPageSyncPeriod4HoursLabel = DefaultSettingsPageSyncPeriod4HoursLabel;      
              
    [JsonProperty("SettingsPage.Sync.Period.Manually.Label")]
    public string SettingsPageSyncPeriodManuallyLabel = DefaultSettingsPageSyncPeriodManuallyLabel;



	/// <summary>
	/// The default here is the key-like name itself. Until a bundle overrides it, that literal name
	/// is what appears on screen.
	/// </summary>
	[JsonProperty("SettingsPage.Sync.StoreCredentialsRequired.AlertBody")]
    public string SettingsPageSyncStoreCredentialsRequiredAlertBody = "SettingsPageStoreCredentialsRequiredAlertBody";

	[JsonProperty("SettingsPage.Sync.StoreCredentialsRequired.AlertTitle")]
    public string SettingsPageSyncStoreCredentialsRequiredAlertTitle = "SettingsPageStoreCredentialsRequiredAlertTitle";

	[JsonProperty("SettingsPage.SaveSettings")]
    public string SettingsPageSaveSettings = "SettingsPageSaveSettings";
            
                    
    /// <summary>
    /// The offline service message is bound in the texts group, while the offline no-credentials
    /// pair is in the images group.
    /// </summary>
    [JsonProperty("LoginPage.Offline.Service.Message")]
    public string OfflineServiceMessage = "Server is not responding. Please try again later.";
	
	//UPLOAD STATS
    [JsonProperty("UploadStatsPage.TotalNumberAssets")]
    public string UploadStatsTotalNumberAssets = "Total number of assets (estimated)"; 
    
    /// <summary>
    /// Upload statistics texts with literal defaults under UploadStatsPage: four measure labels,
    /// three section headers, the activity and bandwidth labels, then four status names.
    /// </summary>
    [JsonProperty("UploadStatsPage.TotalNumberAssetsUploaded")]
    public string UploadStatsTotalNumberAssetsUploaded = "Number of uploaded assets"; 
    
    [JsonProperty("UploadStatsPage.CurrentQueueSize")]
    public string UploadStatsCurrentQueueSize = "Current size of upload queue"; 
    
    [JsonProperty("UploadStatsPage.NumberTasks")]
    public string UploadStatsNumberTasks = "Current number of upload tasks"; 
    
    [JsonProperty("UploadStatsPage.HeaderStatus")]
    public string UploadStatsHeaderStatus = "Status"; 
    
    [JsonProperty("UploadStatsPage.HeaderAssets")]
    public string UploadStatsHeaderAssets = "Assets"; 
    
    [JsonProperty("UploadStatsPage.HeaderQueue")]
    public string UploadStatsHeaderQueue = "Queue"; 
    
    [JsonProperty("UploadStatsPage.CurrentActivity")]
    public string UploadStatsCurrentActivity = "Activity"; 
    
    [JsonProperty("UploadStatsPage.Bandwidth")]
    public string UploadStatsBandwidth = "Bandwidth"; 
    
    [JsonProperty("UploadStatsPage.Status.Idle")]
    public string UploadStatsStatus_Idle = "Idle"; 
    
    [JsonProperty("UploadStatsPage.Status.ScanningAssets")]
    public string UploadStatsStatus_ScanningAssets = "Scanning local assets"; 
    
    [JsonProperty("UploadStatsPage.Status.CreaingUploadTasks")]
    public string UploadStatsStatus_CreatingUploadTasks = "Creating upload tasks"; 
    
    [JsonProperty("UploadStatsPage.Status.PerformingUpload")]
    public string UploadStatsStatus_PerformingUpload = "Performing upload"; 

    [JsonProperty("DetailPage.DescriptionLabel.Text")]
    public string DetailPageTextDescriptionTitle = DefaultDetailPageTextDescriptionTitle;
    
    [JsonProperty("DetailPage.DescriptionPlaceholder.Text")]
    public string DetailPageTextDescriptionPlaceholder = DefaultDetailPageTextDescriptionPlaceholder;
    
    [JsonProperty("DetailPage.SaveButton.Text")]
    public string DetailPageTextSaveButton = DefaultDetailPageTextSaveButton;

    [JsonProperty("DetailPage.Alert.CantChangeFileMime.Message")]
    public string DetailPageTextFileMimeTypeChanged = DefaultDetailPageTextFileMimeTypeChanged;
    
    /// <summary>
    /// An empty default title means the alert shows only its message unless a bundle supplies a
    /// title. The same applies to the empty PIN alert titles.
    /// </summary>
    [JsonProperty("DetailPage.Alert.CantChangeFileMime.Title")]
    public string DetailPageTextFileMimeTypeChangedTitle = DefaultDetailPageTextFileMimeTypeChangedTitle;
        
    [JsonProperty("MainPage.NoItemsInFolder.Text")]
    public string NoItemsInFolder = "No Items";
    
    [JsonProperty("MainPage.Alert.Message.DeleteSyncRoom")]
    public string MainPageAlertDeleteSyncFolderMessage = DefaultMainPageAlertDeleteSyncFolderMessage;
    
    [JsonProperty("MainPage.Alert.Title.DeleteSyncRoom")]
    public string MainPageAlertDeleteSyncFolderTitle = DefaultMainPageAlertDeleteSyncFolderTitle;
    
    [JsonProperty("MainPage.Menu.Title.Text")]
    public string MainPageMenuTitleText = DefaultMainPageMenuTitleText; 
    
    [JsonProperty("MainPage.Alert.ItemNotFound.MessageText")]
    public string MainPageTextAlertHintItemNotFound = DefaultMainPageTextAlertHintItemNotFound;
    
    [JsonProperty("MainPage.Alert.ItemNotFound.TitleText")]
    public string MainPageTitleAlertHintItemNotFound = DefaultMainPageTitleAlertHintItemNotFound;

    /// <summary>
    /// The default is the same text as MainPageMenuTitleText through a const alias. Overriding one
    /// key does not change the other.
    /// </summary>
    [JsonProperty("MainPage.Title.Text")]
    public string MainPageTextRootLevelTitle = DefaultMainPageTextRootLevelTitle;
    
    [JsonProperty("MainPage.ActionSheet.NodeActions.Item.CopyMove")]
    public string MainPageTextActionCopyMoveTitle = DefaultMainPageTetActionCopyMoveTitle;
    
    [JsonProperty("MainPage.ActionSheet.NodeActions.Item.Detail")]
    public string MainPageTextActionDetailTitle = DefaultMainPageTextActionDetailTitle;
    
    [JsonProperty("MainPage.ActionSheet.NodeActions.Item.Link")]
    public string MainPageTextActionLinkTitle = DefaultMainPageTextActionLinkTitle;
    
    [JsonProperty("MainPage.ActionSheet.NodeActions.Title")]
    public string MainPageNodeActionSheetTitle = DefaultMainPageNodeActionSheetTitle;


    [JsonProperty("MainPage.ActionSheet.Create.Title")]
    public string AddFolderCommandTextTitle = DefaultAddFolderCommandTextTitle;
    
    [JsonProperty("MainPage.ActionSheet.Create.Item.Room")]
    public string AddFolderCommandTextRoom = DefaultAddFolderCommandTextRoom;
    
    [JsonProperty("MainPage.ActionSheet.Create.Item.Folder")]
    public string AddFolderCommandTextFolder = DefaultAddFolderCommandTextFolder;
    

    [JsonProperty("MainPage.AddFolder.Message")]
    public string AddFolderCommandTextHint = DefaultAddFolderCommandTextHint;
    
    [JsonProperty("MainPage.Node.Delete")]
    public string MainPageTextActionDeleteTitle = DefaultMainPageTextActionDeleteTitle;
    
    [JsonProperty("MainPage.Node.TakePicture")]
    public string CameraViewModelImportPictureCommandTextCamera = DefaultCameraViewModelImportPictureCommandTextCamera;

    [JsonProperty("MainPage.Node.TakeVideo")]
    public string CameraViewModelImportVideoCommandTextCamera = DefaultCameraViewModelImportVideoCommandTextCamera;

     [JsonProperty("MainPage.Node.ImportPicture")]
    public string CameraViewModelImportPictureCommandTextPhotoGallery = DefaultCameraViewModelImportPictureCommandTextPhotoGallery;

    [JsonProperty("MainPage.Node.ImportVideo")]
    public string CameraViewModelImportPictureCommandTextVideoGallery = DefaultCameraViewModelImportPictureCommandTextVideoGallery;
    
    [JsonProperty("MainPage.Node.More")]
    public string MainPageTextActionMoreTitle = DefaultMainPageTextActionMoreTitle;
    
    [JsonProperty("MainPage.ActionSheet.File.Title")]
    public string FileOperationsAlertTitle = DefaultFileOperationsAlertTitle;

    [JsonProperty("MainPage.Node.CreateNode.Title")]
    public string CreateNodeTitle = DefaultCreateNodeTitle;
    
    /// <summary>
    /// {0} takes the kind of node, taken from CreateRoom or CreateFolder, giving "Create Room" or
    /// "Create Folder".
    /// </summary>
    [JsonProperty("MainPage.Node.CreateNode.Message")]
    public string CreateNodeMessage = DefaultCreateNodeMessage;
    
    [JsonProperty("MainPage.Node.CreateNode.Room")]
    public string CreateRoom = DefaultCreateRoom;
    
    [JsonProperty("MainPage.Node.CreateNode.Folder")]
    public string CreateFolder = DefaultCreateFolder;
    
    [JsonProperty("MainPage.Search.Placeholder")]
    public string NavigationTextSearchPlaceholder = DefaultNavigationTextSearchPlaceholder; 


    /// <summary>
    /// {0} takes the imported file name. Any replacement text should still contain exactly one
    /// slot.
    /// </summary>
    [JsonProperty("MainPage.Import.Instructions")]
    public string ImportInstructions = DefaultImportInstructions; 
    
    [JsonProperty("MainPage.Import.UploadingText")]
    public string ImportProgressUploadingText = DefaultImportProgressUploadingText; 
    
    [JsonProperty("MainPage.Import.UploadFile")]
    public string ImportUploadFile = DefaultImportUploadFile; 

    [JsonProperty("MainPage.Import.ButtonImport")]
    public string ImportButtonImport = DefaultImportButtonImport; 

    [JsonProperty("MainPage.Import.ButtonDelete")]
    public string ImportButtonDelete = DefaultImportButtonDelete; 
    
    
    /// <summary>
    /// Title of the drawer list, bound under MenuPage.ListTitle.Text, the only key with that
    /// prefix. It is distinct from MainPage.Menu.Title.Text, which defaults to "Data Rooms".
    /// </summary>
    [JsonProperty("MenuPage.ListTitle.Text")]
    public string MenuText = DefaultMenuText;

    [JsonProperty("SharePage.Menu.Text")]
    public string MenuShareText = DefaultMenuSharePage;        
    
    [JsonProperty("SharePage.Alert.EmptyMailRecipients.Message")]
    public string RemoteErrorInvalidMailRecipientsTextMessage = DefaultRemoteErrorInvalidMailRecipientsTextMessage;
    
    [JsonProperty("SharePage.Alert.EmptyMailRecipients.Title")]
    public string RemoteErrorInvalidMailRecipientsTextTitle = DefaultRemoteErrorInvalidMailRecipientsTextTitle;
    
    [JsonProperty("SharePage.Alert.EmptyPassword.Message")]
    public string RemoteErrorInvalidPasswordTextMessage = DefaultRemoteErrorInvalidPasswordTextMessage; 
    
    [JsonProperty("SharePage.Alert.EmptyPassword.Title")]
    public string RemoteErrorInvalidPasswordTextTitle = DefaultRemoteErrorInvalidPasswordTextTitle;

    [JsonProperty("SharePage.Alert.InvalidExpirationDate.TitleText")]
    public string SharePageAlertInvalidExpirationDateTitle = DefaultSharePageAlertInvalidExpirationDateTitle;

    [JsonProperty("SharePage.Alert.InvalidExpirationDate.MessageText")]
    public string SharePageAlertInvalidExpirationDateMessage = DefaultSharePageAlertInvalidExpirationDateMessage;
    
    [JsonProperty("SharePage.Alert.CopiedToClipboard.TitleText")]
    public string SharePageAlertCopiedToClipboardTitle = DefaultSharePageAlertCopiedToClipboardTitle;

    [JsonProperty("SharePage.Alert.InvalidRecipient.MessageText")]
    public string SharePageAlertInvalidRecipientMailMessage = DefaultSharePageAlertInvalidRecipientMailMessage;

    [JsonProperty("SharePage.Alert.InvalidRecipient.TitleText")]
    public string SharePageAlertInvalidRecipientMailTitle = DefaultSharePageAlertInvalidRecipientMailTitle;
    

    [JsonProperty("SharePage.Title")]
    public string CreateSharePageTextTitle = DefaultCreateSharePageTextTitle;    
    
    [JsonProperty("SharePage.CreateButton.Text")]
    public string CreateSharePageTextCreateButton = DefaultCreateSharePageTextCreateButton;
    
    [JsonProperty("SharePage.ExpirationDateLabel.Text")]
    public string CreateSharePageTextExpirationDate = DefaultCreateSharePageTextExpirationDate;
    
    [JsonProperty("SharePage.PasswordLabel.Text")]
    public string CreateSharePageTextPasswordPlaceholder = DefaultCreateSharePageTextPasswordPlaceholder;
    
    [JsonProperty("SharePage.PasswortSwitch.Label")]
    public string CreateSharePageTextUsePassword = DefaultCreateSharePageTextUsePassword;

    [JsonProperty("SharePage.NotifyOnDownloadSwitch.Label")]
    public string CreateSharePageTextNotifyOnDownload = DefaultCreateSharePageTextNotifyOnDownload;

    [JsonProperty("SharePage.MailRecipients.Label")]
    public string CreateSharePageTextMailRecipients = DefaultCreateSharePageTextMailRecipients;
    
    [JsonProperty("SharePage.SendMailSwitch.Label")]
    public string CreateSharePageTextSendMail = DefaultCreateSharePageTextSendMail;
    
    
    [JsonProperty("PinValidationPage.New.SubTitle.Text")]
    public string NewPinPageTextSubTitle = DefaultNewPinPageTextSubTitle;

    [JsonProperty("PinValidationPage.Disable.SubTitle.Text")]
    public string ValidationPinPageDeactivationTextSubTitle = DefaultValidationPinPageDeactivationTextSubTitle;

    [JsonProperty ("PinValidationPage.Edit.SubTitle.Text")]
    public string ValidationPinPageTextSubTitle = DefaultValidationPinPageTextSubTitle;

    [JsonProperty ("PinValidationPage.Default.SubTitleReenter.Text")]
    public string NewReenterPinPageTextSubTitle = DefaultNewReenterPinPageTextSubTitle;
    
    [JsonProperty ("PinValidationPage.Title.Text")]
    public string ValidationPinPageTextTitle = DefaultValidationPinPageTextTitle;

    [JsonProperty ("PinValidationPage.PinPlaceholder.Text")]
    public string ValidationPinPageTextEntryPlaceholder = DefaultValidationPinPageTextEntryPlaceholder;

    [JsonProperty ("PinValidationPage.ResetButton.Text")]
    public string ValidationPinPageTextReset = DefaultValidationPinPageTextReset;   
    
    [JsonProperty ("PinValidationPage.Alert.Reset.Title")]
    public string ValidationPinPageTextResetConfirmationText = DefaultValidationPinPageTextResetConfirmationText;

    
    [JsonProperty ("PinValidationPage.Alert.WongPin.Message")]
    public string EditPinPageTextPinIsWrong = DefaultEditPinPageTextPinIsWrong;

    [JsonProperty ("PinValidationPage.Alert.WongPin.Title")]
    public string EditPinPageTextPinIsWrongTitle = DefaultEditPinPageTextPinIsWrongTitle;
    
    
    [JsonProperty ("PinValidationPage.Alert.Edit.PinValidationFailed.Message")]
    public string EditPinPageTextPinValidationFailed = DefaultEditPinPageTextPinValidationFailed;

    [JsonProperty ("PinValidationPage.Alert.Edit.PinValidationFailed.Title")]
    public string EditPinPageTextPinValidationFailedTitle = DefaultEditPinPageTextPinValidationFailedTitle;

    [JsonProperty ("PinValidationPage.ValidationPinUseBiometric")]
    public string ValidationPinUseBiometric = DefaultValidationPinUseBiometric;

    [JsonProperty ("PinValidationPage.ValidationPinBiometricReason")]
    public string ValidationPinBiometricReason = DefaultValidationPinBiometricReason;
    
    
    /// <summary>
    /// The text counterpart of the share button image, bound under
    /// DocumentViewerPage.ShareButton.FallbackText. The image itself is the images key
    /// DocumentViewerPage.iOS.Share.Image.
    /// </summary>
    [JsonProperty("DocumentViewerPage.ShareButton.FallbackText")]
    public string DocumentViewerPageShareButtonFallbackText = DefaultDocumentViewerPageShareButtonFallbackText; 

    /// <summary>
    /// The default is empty, so nothing is added to the shared content unless a bundle provides
    /// text.
    /// </summary>
    [JsonProperty("DocumentViewerPage.Share.MessageText")]
    public string DocumentViewerPageShareMessageText = DefaultDocumentViewerPageShareMessageText; 
    
    [JsonProperty("DocumentViewerPage.Progress.Downloading")]
    public string DocumentViewerPageDownloadingProgressText = DefaultDocumentViewerPageDownloadingProgressText;        
    
    [JsonProperty("UploadPage.Menu.Title.Text")]
    public string MenuUploadText = DefaultMenuUploadText;
            
    /// <summary>
    /// Shares its default with MenuUploadText, but the two are set by separate keys.
    /// </summary>
    [JsonProperty("UploadPage.Title")]
    public string UploadPageTitle = DefaultMenuUploadText;        
    
    [JsonProperty("General.Button.Text.OK")]
    public string ButtonTextOk = DefaultButtonTextOk;
    
    [JsonProperty("General.Button.Text.Cancel")]
    public string ButtonTextCancel = DefaultButtonTextCancel;
    
    [JsonProperty("General.Button.Text.Close")]
    public string ButtonTextClose = DefaultButtonTextClose;
    
    [JsonProperty ("General.Button.Text.Yes")]
    public string ButtonTextYes = DefaultButtonTextYes;
    
    [JsonProperty ("General.Button.Text.No")]
    public string ButtonTextNo = DefaultButtonTextNo;
    
    [JsonProperty ("General.Button.Text.New")]
    public string ButtonTextNew = DefaultButtonTextNew;
            
    [JsonProperty ("General.Button.Text.Move")]
    public string ButtonTextMove = DefaultButtonTextMove;

    [JsonProperty ("General.Button.Text.Copy")]
    public string ButtonTextCopy = DefaultButtonTextCopy;
            
    [JsonProperty ("General.Button.Text.Save")]
    public string ButtonTextSave = DefaultButtonTextSave;
    
}

/// <summary>
/// Colours are hex strings. The defaults use both six-digit ("#305c99") and three-digit ("#fff")
/// forms, so anything that reads them has to accept both.
/// </summary>
public class BrandingColors
{

    
        /// <summary>
        /// Page background colour, bound under General.Color.Background, with white as its default.
        /// </summary>
        [JsonProperty ("General.Color.Background")]
        public string BackgroundColor = DefaultBackgroundColor; 
    
        /// <summary>
        /// The button, footer and navigation bar colours all default to the primary colour, but
        /// each can be overridden on its own. Changing only General.Color.Primary does not recolour
        /// them.
        /// </summary>
        [JsonProperty ("General.Color.Button.Background")]
        public string ButtonColor = DefaultPrimaryColor; 
            
        /// <summary>
        /// Defaults to the light secondary colour, so the login button looks different while no
        /// connection is made.
        /// </summary>
        [JsonProperty ("LoginPage.Color.LoginButton.NotConnected.Background")]
        public string ButtonColorNotConnected = DefaultSecondaryColor; 
        
        [JsonProperty ("General.Color.OutlineColor")]
        public string OutlineColor = DefaultOutlineColor;

        [JsonProperty ("General.Color.Primary")]
        public string PrimaryColor = DefaultPrimaryColor;
        
        /// <summary>
        /// Secondary colour. ButtonColorNotConnected copies the same const rather than this field,
        /// so a bundle that changes the secondary colour must also set
        /// LoginPage.Color.LoginButton.NotConnected.Background to keep the two equal.
        /// </summary>
        [JsonProperty ("General.Color.Secondary")]
        public string SecondaryColor = DefaultSecondaryColor;
        
        [JsonProperty ("General.Color.Footer")]
        public string FooterColor = DefaultPrimaryColor;
        
        /// <summary>
        /// Highlight text colour, equal by default to the secondary colour through a different
        /// const. A bundle that changes the secondary colour leaves this one at "#edf2fa".
        /// </summary>
        [JsonProperty ("General.Color.TextHighlight")]
        public string TextColorHighlight = DefaultTextColorHighlight;

        [JsonProperty ("Genral.Color.TextColorOnDarkBackground")]
        public string TextColorOnDarkBackground = DefaultTextColorOnDarkBackground;
        
        [JsonProperty ("Genral.Color.TextColorOnLightBackground")]
        public string TextColorOnLightBackground = DefaultTextColorOnLightBackground;

        /// <summary>
        /// Gray text colour, "#cccccc" by default like the outline colour, but set by
        /// General.Color.TextGray alone.
        /// </summary>
        [JsonProperty ("General.Color.TextGray")]
        public string TextColorGray = DefaultTextColorGray;

        [JsonProperty ("General.Color.NavigationBarColor")]
        public string NavigationBarColor = DefaultPrimaryColor;

        /// <summary>
        /// Defaults to the on-dark text colour because the navigation bar defaults to the dark
        /// primary colour. If one of them is overridden, the other usually needs a matching change.
        /// </summary>
        [JsonProperty ("General.Color.NavigationBarTextColor")]
        public string NavigationBarTextColor = DefaultTextColorOnDarkBackground;

}

/// <summary>
/// Has no members. It exists so that a "files" key in a bundle has a type to bind to.
/// </summary>
public class BrandingFiles
{
    
}
#endregion

    
/// <summary>
/// This is the only top-level property with a text default. Version, Customer and Lang stay null
/// unless the bundle sets them.
/// </summary>
public string Product { get; set; } = "Default Product Text";
/// <summary>
/// Version, Customer and Lang carry no JsonProperty, so Newtonsoft.Json matches them by property
/// name. When reading, it also accepts a key that differs only in case, such as "version".
/// </summary>
public string Version { get; set; }
public string Customer { get; set; }
public string Lang { get; set; }     
/// <summary>
/// The default is an empty string rather than null, so callers can test the length without a null
/// check when no server was set.
/// </summary>
public string BrandingServerUrl { get; set; } = string.Empty;
        
        
//Tokens
[JsonProperty("texts")]
public BrandingTexts Texts { get; set; }

/// <summary>
/// The top-level keys are lower-case ("texts", "colors", "images", "files"), while the keys inside
/// each group use dotted names.
/// </summary>
[JsonProperty("colors")]
public BrandingColors Colors { get; set; }

/// <summary>
/// A partial "images" object changes only the keys it names. Every other image field keeps its
/// default, whether Newtonsoft.Json fills the instance from the constructor or builds a new one,
/// because both start from the same initializers.
/// </summary>
[JsonProperty("images")]
public BrandingImages Images { get; set; }        
        
/// <summary>
/// Because BrandingFiles declares nothing, a "files" key has to hold a JSON object or null. An
/// array or a string there cannot be converted into this class.
/// </summary>
[JsonProperty("files")]
public BrandingFiles Files { get; set; }

#region Constructor / Destructor
/// <summary>
/// Newtonsoft.Json builds the object through this constructor and then fills in only the keys
/// present in the JSON. A bundle that leaves out "texts", "colors", "images" or "files" therefore
/// keeps these default groups instead of leaving them null.
/// </summary>
public BrandingBundleContent()
{
    // An explicit "texts": null in a bundle is still written over this instance under the default
    // serializer settings. Callers reading Texts cannot rely on it being non-null in that case.
    Texts = new BrandingTexts();
    // The same rule applies here: an absent "colors" key keeps these defaults, but an explicit
    // null replaces them.
    Colors = new BrandingColors();
    // BrandingImages pulls one of its defaults from Branding.Images. Branding has to be readable
    // whenever this line runs.
    Images = new BrandingImages();
    // BrandingFiles declares no members, so any content under "files" is accepted but never
    // stored.
    Files = new BrandingFiles();
}
#endregion
    }
}
