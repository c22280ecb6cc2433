/*
 * Presents the contents of one folder, or the top level when no parent item is given, and lets the
 * user manage it. LoadNodesCommandAsync fetches nodes from the remote service and merges them into
 * Items, ordered by type and then name. Action sheets lead to create, move, copy, paste, share,
 * detail, delete and upload operations. Move and copy selections are kept in NodeViewModel until
 * PasteCommand applies them. StartDownloadQueue and CancelDownloadQueue share a queue and a token
 * source to download a folder for offline use. OnViewAppearing loads nodes and, on Android,
 * subscribes to reload messages; OnViewDisappearing undoes that subscription and cancels the
 * folder download.
 */
using Acr.UserDialogs;
using ReactiveUI;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Models;
using ALDEFEN.SecureDataSpace.Client.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using ALDEFEN.Mobile;
using Splat;
using Xamarin.Forms;
using Plugin.Connectivity.Abstractions;
using ActionSheetConfig = Acr.UserDialogs.ActionSheetConfig;
using ActionSheetOption = Acr.UserDialogs.ActionSheetOption;
using INavigation = Xamarin.Forms.INavigation;
using IProgressDialog = Acr.UserDialogs.IProgressDialog;
using Settings = ALDEFEN.Mobile.Helpers.Settings;

namespace ALDEFEN.Mobile.Clients.SDS
{
    /// <summary>
    ///     ViewModel for the item list page.
    /// </summary>
    public partial class MainPageViewModel : ItemListViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and possibly null, which is only logged. Loading,
        /// downloads, paste, creation and upload go through it, while DeleteNode resolves its own
        /// instance.
        /// </summary>
        private readonly IRemoteService _remoteService;
        /// <summary>
        /// Written only through IsRefreshing, whose setter keeps IsBusy equal to it.
        /// </summary>
        private bool _isRefreshing;
        private bool _isRootLevel;
        private NodeViewModel _nodeViewModel;
        private Item _parentItem;
        private Command _refreshCommand;
        private string _searchText;
        private string _title;

        /// <summary>
        /// NodeViewModel is assigned before ParentItem because the ParentItem setter sets
        /// IsRootLevel, and that setter reads and writes NodeViewModel.ShowUploadButton. A null
        /// parentItem makes this the top-level page.
        /// </summary>
        public MainPageViewModel(NodeViewModel nodeViewModel, INavigation navigation, Item parentItem = null)
        {
            _navigation = navigation;
            NodeViewModel = nodeViewModel;
            ParentItem = parentItem;
            // A folder kept offline opens with its switch on; the field is set, so no download starts.
            _offlineIsToggled = parentItem != null && (Settings.OfflineFolders ?? string.Empty).Contains($"'{parentItem.Id}'");

            Log.Track("Enter DataRoomViewModel");
            // Logged as yes or no so a missing platform registration shows up in the trace.
            _remoteService = DependencyService.Get<IRemoteService>();
            Log.Track("Loaded IRemoteService:" + (_remoteService == null ? "no" : "yes"));
            Log.Track("Exit DataRoomViewModel");
            // LoadBanners is created here only when nothing has been assigned yet. The command
            // returns at once when there is no banner view model or it is busy. Otherwise it
            // starts GetBannerItems without awaiting it.
            if (LoadBanners == null) {
                LoadBanners = new Command(() =>
                {
                    if (App.BannerViewModel == null)
                        return;
                    if (App.BannerViewModel.IsBusy)
                        return;
                    App.BannerViewModel.GetBannerItems().IgnoreAwaitWarning();
                });
            }
        }

        private bool _offlineIsToggled;
        /// <summary>
        /// Shared by StartDownloadQueue, which fills and drains it, and CancelDownloadQueue, which
        /// empties it to stop the loop after the current file.
        /// </summary>
        private Queue<FileItem> _downloadQueue = new Queue<FileItem>();
        private INavigation _navigation;

        /// <summary>
        /// Settings.OfflineFolders holds each offline folder id wrapped in single quotes, so
        /// folders 12 and 7 give "'12''7'". The quotes make Contains match whole ids, so "'1'" is
        /// not found in "'12'". Turning the switch on records the id and starts the queue, and
        /// turning it off removes the id and cancels. The setter reads ParentItem.Id, so a parent
        /// item must be set.
        /// </summary>
        public bool OfflineIsToggled {
            get { return _offlineIsToggled; }
            set {
                // Writing the current value again, for example from a binding, neither touches the
                // setting nor restarts or cancels downloads.
                if (value == _offlineIsToggled)
                    return;
                this.RaiseAndSetIfChanged(ref _offlineIsToggled, value);
                // A null setting becomes empty so that Contains, += and Replace below work on a
                // string.
                if (Settings.OfflineFolders == null) {
                    Settings.OfflineFolders = string.Empty;
                }
                if (value) {
                    if (!Settings.OfflineFolders.Contains($"'{ParentItem.Id}'")) {
                        Settings.OfflineFolders += $"'{ParentItem.Id}'";
                    }
                    StartDownloadQueue.Execute(null);
                }
                else {
                    if (Settings.OfflineFolders.Contains($"'{ParentItem.Id}'")) {
                        Settings.OfflineFolders = Settings.OfflineFolders.Replace($"'{ParentItem.Id}'", string.Empty);
                    }
                    CancelDownloadQueue.Execute(null);
                }
            }
        }

        /// <summary>
        /// Counts the files finished in the current run; it is reset at each start and drives
        /// FolderDownloadProgress.
        /// </summary>
        int downloaded;
        /// <summary>
        /// Replaced at the start of each run and cancelled by CancelDownloadQueue.
        /// </summary>
        CancellationTokenSource _downloadCts;

        ICommand _startDownloadQueue;
        /// <summary>
        /// Downloads the files of this folder not yet downloaded, one after another;
        /// FolderDownloadProgress runs from 0 to 1. CancelDownloadQueue empties the queue and
        /// cancels the file being fetched.
        /// </summary>
        public ICommand StartDownloadQueue =>
            _startDownloadQueue ?? (_startDownloadQueue = new Command(async o =>
            {
                // A fresh source per run means a cancel from an earlier run does not stop this
                // one.
                _downloadCts = new CancellationTokenSource();
                // Only file items not yet marked Downloaded are queued, and folders and rooms are
                // skipped.
                foreach (var file in Items.OfType<FileItem>().Where(f => !f.Downloaded))
                    _downloadQueue.Enqueue(file);
                // The total is taken before the loop. With 4 queued files, progress moves 0.25,
                // 0.5, 0.75, 1. With none, the loop never runs and no division happens.
                var total = _downloadQueue.Count;
                downloaded = 0;
                FolderDownloadRunning = true;
                while (_downloadQueue.Count > 0)
                {
                    var file = _downloadQueue.Dequeue();
                    // The service's result is stored, so a file that fails to download stays
                    // unmarked and is queued again by the next run.
                    file.Downloaded = await _remoteService.Download(file, null, null, _downloadCts.Token);
                    // The counter is incremented before dividing and cast to double to avoid
                    // integer division. After a cancel empties the queue, progress stays at the
                    // last value below 1.
                    FolderDownloadProgress = (double)++downloaded / total;
                }
                FolderDownloadRunning = false;
            }));

        double _folderDownloadProgress;
        public double FolderDownloadProgress { get { return _folderDownloadProgress; } set { this.RaiseAndSetIfChanged(ref _folderDownloadProgress, value); } }

        ICommand _cancelDownloadQueue;
        /// <summary>
        /// Before any run _downloadCts is null, so only the queue is cleared. Emptying the queue
        /// ends the while loop in StartDownloadQueue once the current download returns.
        /// </summary>
        public ICommand CancelDownloadQueue =>
            _cancelDownloadQueue ?? (_cancelDownloadQueue = new Command(o =>
            {
                // This cancels _downloadCts, the token source of the running folder download.
                if (_downloadCts != null)
                {
                    if (_downloadCts.Token.CanBeCanceled)
                        _downloadCts.Cancel();
                }

                if (_downloadQueue != null)
                    _downloadQueue.Clear();
            }));

        /// <summary>
        /// Taken from branding once and shown as the list header by ExecuteRefreshCommand when no
        /// items load.
        /// </summary>
        string noItemsText = Branding.Texts.NoItemsInFolder;

        Color _testColor;

        /// <summary>
        /// The branding outline color is converted from its hex text on every read.
        /// </summary>
        public Color TestColor =>
            BrandingExtensions.ColorFromHexColor(Branding.Colors.OutlineColor);

        string listViewHeaderText;
        public string ListViewHeaderText
        {
            get { return listViewHeaderText; }
            set { this.RaiseAndSetIfChanged(ref listViewHeaderText, value); }
        }

        /// <summary>
        /// Computed from ListViewHeaderText on each read: true only for non-empty header text.
        /// </summary>
        public bool IsHeaderTextVisible
        {
            get { return !string.IsNullOrEmpty(ListViewHeaderText); }
        }

        /// <summary>
        /// Also copies the value into IsBusy. An unchanged value returns early, so IsBusy is then
        /// left as it is.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value)
                    return;
                IsBusy = value;
                this.RaiseAndSetIfChanged(ref _isRefreshing, value);
            }
        }


        bool hasFiles;
        /// <summary>
        /// Set at the end of LoadNodesCommandAsync: true when Items holds at least one file item.
        /// </summary>
        public bool HasFiles {
            get { return hasFiles; }
            set { this.RaiseAndSetIfChanged(ref hasFiles, value); }
        }

        bool _folderDownloadRunning;
        public bool FolderDownloadRunning { get { return _folderDownloadRunning; } set { this.RaiseAndSetIfChanged(ref _folderDownloadRunning, value); } }

        /// <summary>
        ///     Sub ViewModel for node operations
        /// </summary>
        public NodeViewModel NodeViewModel
        {
            get { return _nodeViewModel; }
            set { this.RaiseAndSetIfChanged(ref _nodeViewModel, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { this.RaiseAndSetIfChanged(ref _searchText, value); }
        }

        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        /// <summary>
        /// The setter recomputes the upload button as well. It shows only inside a folder and while
        /// no move or copy is pending, so at the top level it is always hidden.
        /// </summary>
        public bool IsRootLevel
        {
            get { return _isRootLevel; }
            private set
            {
                NodeViewModel.ShowUploadButton = !value && !NodeViewModel.NodeTransactionInProgress;
                this.RaiseAndSetIfChanged(ref _isRootLevel, value);
            }
        }

        public Item ParentItem
        {
            get { return _parentItem; }
            set
            {
                this.RaiseAndSetIfChanged(ref _parentItem, value);
                // true if no parent item -> root level.
                IsRootLevel = _parentItem == null;
            }
        }

        /// <summary>
        ///     Alias for load nodes.
        /// </summary>
        public ICommand RefreshCommand
        {
            // Runs LoadNodesCommand, the node merge, not ExecuteRefreshCommand.
            get { return LoadNodesCommand; }
        }

        /// <summary>
        /// Rebuilt each time the add sheet offers camera options, and held in a field so the
        /// sheet's callbacks reach the instance built for the current folder.
        /// </summary>
        CameraViewModel _cameraViewModel;


        ICommand _addFolderCommand;

        /// <summary>
        ///     Command for folder creation (file manager functionality)
        /// </summary>
        public ICommand AddFolderCommand =>
            _addFolderCommand ?? (_addFolderCommand = new Command(async c =>
            {
                if (!CrossConnectivity.Current.IsConnected) {
                    UserDialogs.Instance.InfoToast("Offline");
                    return;
                }
                SearchText = string.Empty;

                if (IsRootLevel == false) {
                    //Normal ActionSheet with Setup
                    var actionSheetConfig = new ActionSheetConfig()
                        .SetTitle(Branding.Texts.AddFolderCommandTextTitle);
                    // The subroom option needs a parent of exactly type DataRoomItem, not a
                    // subclass. The feature flag is branding text read with bool.Parse, so it must
                    // be true or false.
                    if (ParentItem != null && ParentItem.GetType() == typeof(DataRoomItem) && bool.Parse(Branding.Texts.FeatureCreateSubroom)) {
                        actionSheetConfig.Add(Branding.Texts.AddFolderCommandTextRoom, async () =>
                        {
                            await CreateRoomOrFolder(true);
                        });
                    }
                    actionSheetConfig.Add(Branding.Texts.AddFolderCommandTextFolder, async () =>
                    {
                        await CreateRoomOrFolder(false);
                    });
                    // Camera and gallery options follow the upload button, so they appear only
                    // inside a folder with no move or copy pending.
                    if (_nodeViewModel.ShowUploadButton) {
                        _cameraViewModel = new CameraViewModel(ParentItem);
                        actionSheetConfig
                            .Add(Branding.Texts.CameraViewModelImportPictureCommandTextCamera, () => _cameraViewModel.TakePictureCommand.Execute(null))
                            .Add(Branding.Texts.CameraViewModelImportPictureCommandTextPhotoGallery, () => _cameraViewModel.SelectPictureCommand.Execute(null))
                            .Add(Branding.Texts.CameraViewModelImportPictureCommandTextVideoGallery, () => _cameraViewModel.SelectVideoCommand.Execute(null));
                    }
                    // A file handed over by another app is offered for upload, with its name
                    // formatted into the label.
                    if (App.FileImportService != null && App.FileImportService.HasPendingFileImport) {
                        actionSheetConfig.Add(string.Format(Branding.Texts.ImportUploadFile, App.FileImportService.PendingImportFilename), async () =>
                        {
                            await UploadImportedFile();
                        });
                    }
                    // The close option has no action and just dismisses the sheet.
                    actionSheetConfig.Add(Branding.Texts.ButtonTextClose);
                    UserDialogs.Instance.ActionSheet(actionSheetConfig);
                }
                else {
                    await CreateRoomOrFolder(true);
                }
            }));


        ICommand _pasteCommand;
        /// <summary>
        /// Moves, then copies, the marked items into this folder and ends the transaction.
        /// </summary>
        public ICommand PasteCommand =>
            _pasteCommand ?? (_pasteCommand = new Command(async o =>
            {
                // Each move is awaited before the next, in list order, and all moves finish before
                // the copies start.
                foreach (var item in NodeViewModel.MoveItems)
                    await _remoteService.MoveNode(item, ParentItem);
                foreach (var item in NodeViewModel.CopyItems)
                    await _remoteService.CopyNode(item, ParentItem);
                // The lists are cleared before the reload, so the new listing is built with no
                // transaction pending.
                CancelNodeTransactionsCommand.Execute(null);
                LoadNodesCommand.Execute(null);
            }));


        ICommand _cancelNodeTransactionsCommand;
        /// <summary>
        /// Each selection list that exists is cleared and replaced with a new empty list. A null
        /// list stays null, and the transaction flag is switched off in both cases.
        /// </summary>
        public ICommand CancelNodeTransactionsCommand =>
           _cancelNodeTransactionsCommand ?? (_cancelNodeTransactionsCommand = new Command(o =>
           {
               if (NodeViewModel.MoveItems != null) {
                   NodeViewModel.MoveItems.Clear();
                   NodeViewModel.MoveItems = new List<Item>();
               }
               if (NodeViewModel.CopyItems != null) {
                   NodeViewModel.CopyItems.Clear();
                   NodeViewModel.CopyItems = new List<Item>();
               }
               NodeViewModel.NodeTransactionInProgress = false;
           }));


        CancellationTokenSource cts;
        IProgressDialog progressDialog;
        /// <summary>
        /// Cancels cts and disposes the progress dialog once. A later call finds cancellation
        /// already requested and does nothing. cts must be set before this is called.
        /// </summary>
        private void cancelDownload()
        {
            if (!cts.IsCancellationRequested) {
                cts.Cancel();
                progressDialog.Dispose();
            }
        }


        ICommand _openFileAndroid;
        /// <summary>
        /// The parameter is cast to FileItem, so the command takes only file items.
        /// </summary>
        public ICommand OpenFileAndroid =>
            _openFileAndroid ?? (_openFileAndroid = new Command(async o =>
            {
                var item = (FileItem)o;
                // Plain Android videos stream from a download URL into the player instead of
                // opening through FileViewModel; the server holds encrypted ones still encrypted.
                if (Device.OS == TargetPlatform.Android && item.FileType == FileType.Video && !item.IsEncrypted) {
                    var url = await _remoteService.GetDownloadUrl(item.Id);
                    DependencyService.Get<INavigationService>().NavigateToVideoPlayer(new VideoItem(url, VideoItem.ContentType.Other, item));
                    return;
                }
                // The file view model is created and not stored here. OpenNodeActions passes true
                // as the third argument where this passes false.
                new FileViewModel(item, null, false);
            }));

        IOpenIn _openIn;

        ICommand _openNodeActions;
        /// <summary>
        /// Builds the sheet from the item's own Actions. A parameter that is not an Item opens
        /// nothing. The first Share check is a separate if, so on Android inside a folder one Share
        /// action can add both the open-in option and the share-link option.
        /// </summary>
        public ICommand OpenNodeActions =>
           _openNodeActions ?? (_openNodeActions = new Command(async o =>
           {
               var item = o as Item;
               if (item != null) {
                   var actionSheetConfig = new ActionSheetConfig();
                   foreach (var action in item.Actions) {
                       if (action == NodeAction.Share && ParentItem != null && Device.OS == TargetPlatform.Android) {
                           actionSheetConfig.Options.Add(new ActionSheetOption(Branding.Texts.OpenInShareText, async () =>
                           {
                               var fileItem = item as FileItem;
                               if (fileItem != null) {
                                   // A file not yet on the device goes through FileViewModel. A
                                   // downloaded one is handed from its local path to another app,
                                   // and any failure shows an alert.
                                   if (!fileItem.Downloaded) {
                                       new FileViewModel(fileItem, null, true);
                                   }
                                   else {
                                       var fileStorage = DependencyService.Get<IFileStorage>();
                                       _openIn = Locator.Current.GetService<IOpenIn>();
                                       try {
                                           await _openIn.OpenActivity(await fileStorage.GetFilePath(fileItem, false), fileItem.Name, string.Empty, true);
                                       }
                                       catch (Exception) {
                                           await UserDialogs.Instance.AlertAsync(Branding.Texts.AlertTextCantOpenExternalApp, Branding.Texts.AlertTitleCantOpenExternalApp, Branding.Texts.ButtonTextOK);
                                       }
                                   }
                               }
                           }));
                       }
                       // Move is offered only online. Its option opens a second sheet whose Move
                       // and Copy entries only record the item, and PasteCommand does the work
                       // later.
                       if (action == NodeAction.Move && CrossConnectivity.Current.IsConnected) {
                           actionSheetConfig.Options.Add(new ActionSheetOption(Branding.Texts.MainPageTextActionCopyMoveTitle, () => {
                               UserDialogs.Instance.ActionSheet(new ActionSheetConfig()
                               .SetTitle(Branding.Texts.FileOperationsAlertTitle)
                               .Add(Branding.Texts.ButtonTextMove, AddItemToMoveList(item))
                               .Add(Branding.Texts.ButtonTextCopy, AddItemToCopyList(item))
                               .Add(Branding.Texts.ButtonTextClose));

                           }));
                       }
                       else if (action == NodeAction.Detail) {
                           actionSheetConfig.Options.Add(new ActionSheetOption(Branding.Texts.MainPageTextActionDetailTitle, async () =>
                           {
                               // The item is looked up by Id in Items when tapped, because a
                               // reload may have replaced the instance in the meantime. If it is
                               // missing, the user is told and the list is refreshed.
                               var localItem = Items.FirstOrDefault(x => x.Id == item.Id);
                               if (localItem != null)
                               {
                                   await _navigation.PushModalAsync(new NavigationPage(new DetailPage(localItem)) { BarBackgroundColor = BrandingExtensions.ColorFromHexColor(Branding.Colors.NavigationBarColor), BarTextColor = BrandingExtensions.ColorFromHexColor(Branding.Colors.NavigationBarTextColor) }, true);
                               }
                               else
                               {
                                   Log.Write(new ArgumentNullException("Item for detail was not found"), Xamarin.Insights.Severity.Error, "ListItem", "MainPage.cs", 96);
                                   if (UserDialogs.Instance != null)
                                   {
                                       UserDialogs.Instance.Alert(Branding.Texts.MainPageTextAlertHintItemNotFound, Branding.Texts.MainPageTitleAlertHintItemNotFound, Branding.Texts.ButtonTextOK);
                                   }
                                   else
                                   {
                                       Log.Write(new ArgumentNullException("uiHelper"), Xamarin.Insights.Severity.Error, "open_details", "MainPage.cs", 105);
                                   }
                                   RefreshCommand.Execute(null);
                               }

                           }));
                       }
                       else if (action == NodeAction.Share && ParentItem != null && !ParentItem.ParentRoomIsEncrypted && bool.Parse(Branding.Texts.FeatureShareLink) && CrossConnectivity.Current.IsConnected) {
                           actionSheetConfig.Options.Add(new ActionSheetOption(Branding.Texts.MainPageTextActionLinkTitle, async () =>
                           {
                               Log.Track("share item " + item.Id);
                               await _navigation.PushModalAsync(new NavigationPage(new CreateSharePage(item)) { BarBackgroundColor = BrandingExtensions.ColorFromHexColor(Branding.Colors.NavigationBarColor), BarTextColor = BrandingExtensions.ColorFromHexColor(Branding.Colors.NavigationBarTextColor) });
                           }));
                       }
                   }
                   // Title and close are added after the options, so with no matching actions the
                   // sheet shows only Close.
                   UserDialogs.Instance.ActionSheet(actionSheetConfig.SetTitle(Branding.Texts.MainPageNodeActionSheetTitle)
                       .Add(Branding.Texts.ButtonTextClose));
               }
           }));

        /// <summary>
        /// Returns void, so callers cannot await it. The list is refreshed after DeleteNode even
        /// when the user declined.
        /// </summary>
        public async void Delete(Item item)
        {
            if (CrossConnectivity.Current.IsConnected) {
                await DeleteNode(item);
                RefreshCommand.Execute(null);
            }
            else {
                UserDialogs.Instance.InfoToast("offline");
            }
        }

        /// <summary>
        /// A room whose Id equals Settings.UploadNodeId is the sync target. It needs a second
        /// confirmation, and the sync settings are reset before the node is deleted. Declining
        /// either prompt deletes nothing.
        /// </summary>
        async Task DeleteNode(Item item)
        {
            var confirmed = await UserDialogs.Instance.ConfirmAsync(string.Format(Branding.Texts.AlertTextDeletionConfirmation, item.Name), Branding.Texts.AlertTitleDeletionConfirmation, Branding.Texts.ButtonTextYes, Branding.Texts.ButtonTextNo);

            if (confirmed) {
                if ((item.GetType() == typeof(DataRoomItem) || item.GetType() == typeof(SubRoomItem)) && item.Id == Settings.UploadNodeId) {
                    var syncFolderDeletionConfirmed = await UserDialogs.Instance.ConfirmAsync(Branding.Texts.MainPageAlertDeleteSyncFolderMessage, Branding.Texts.MainPageAlertDeleteSyncFolderTitle, Branding.Texts.ButtonTextOK, Branding.Texts.ButtonTextCancel);
                    if (!syncFolderDeletionConfirmed)
                        return;

                    Settings.ResetSyncProperties();
                }

                var remoteService = DependencyService.Get<IRemoteService>();
                await remoteService.DeleteNode(item);
            }
        }

        /// <summary>
        /// Removes the Android subscription made in OnViewAppearing and cancels any folder
        /// download, so neither goes on after the page is gone.
        /// </summary>
        public override void OnViewDisappearing()
        {
            base.OnViewDisappearing();
            if (Device.OS == TargetPlatform.Android)
                MessagingCenter.Unsubscribe<BaseViewModel>(this, "load_nodes");

            CancelDownloadQueue.Execute(null);
        }

        ICommand _downloadAndApplyCustomBranding;
        public ICommand DownloadAndApplyCustomBranding => _downloadAndApplyCustomBranding ?? (_downloadAndApplyCustomBranding = new Command(async o =>
        {
            // The branding bundle is applied only once a start, as the root page does it.
            await App.RootPage.DownloadAndApplyCustomBrandingAsync();
        }));

        ICommand _openLoginPage;
        public ICommand OpenLoginPage => _openLoginPage ?? (_openLoginPage = new Command(async o =>
        {
            await App.OpenLogin(false);
        }));

        /// <summary>
        /// Loads nodes on every appearance. On Android it asks for the user menu to reload and
        /// subscribes to "load_nodes", so other view models can trigger a reload until the page
        /// disappears.
        /// </summary>
        public override void OnViewAppearing()
        {
            Log.Track("Enter OnViewAppearing");
            LoadNodesCommand.Execute(null);
            if (Device.OS == TargetPlatform.Android) {
                MessagingCenter.Send<BaseViewModel>(this, "reload_menu_user");
                MessagingCenter.Subscribe<BaseViewModel>(this, "load_nodes", obj =>
                {
                    LoadNodesCommand.Execute(null);
                });
            }
            Log.Track("Exit OnViewAppearing");
        }

        /// <summary>
        /// Appends the children of parentId, where 0 means the top level, to Items without clearing
        /// it or checking for duplicates. It sets IsRootLevel true whatever parentId is.
        /// </summary>
        public async Task LoadRooms(int parentId = 0)
        {
            Log.Track("Enter LoadRooms", new Dictionary<string, string> { { "ParentId", parentId.ToString() } });
            var rooms = await _remoteService.GetAllNodes(parentId);
            if (rooms != null) {
                foreach (var room in rooms)
                    Items.Add(room);
            }
            Log.Track(Items.Count() + " Items loaded");
            IsRootLevel = true;
            Log.Track("Exit LoadRooms");
        }

        /// <summary>
        /// Refreshes banners, stops early without a stored token, and keeps a non-empty list unless
        /// userReload is true. Otherwise it reloads the top-level rooms and sets the empty-list
        /// header.
        /// </summary>
        public async Task ExecuteRefreshCommand(bool userReload = false)
        {
            Log.Track("Enter ExecuteRefreshCommand");
            IsRefreshing = true;

            if (App.LoadBanners && App.BannerViewModel != null)
                await App.BannerViewModel.GetBannerItems();

            // On iOS, when banners exist and App.Test is set, the root page opens a data room page
            // once; clearing the flag stops it from repeating.
            if (Device.OS == TargetPlatform.iOS && App.BannerViewModel != null && App.BannerViewModel.HasBanners && App.Test) {
                App.RootPage.NavigateTo(new DataRoomPageItem());
                App.Test = false;
            }

            // With no stored token there is nothing to load, and the refresh ends here.
            if (string.IsNullOrWhiteSpace(Settings.TokenSettings))
            {
                IsRefreshing = false;
                IsBusy = false;
                return;
            }

            if (!userReload && Items != null && Items.Count > 0)
                return;

            // LoadRooms appends to Items, so the list is emptied first: a user reload over a
            // non-empty list shows each room once.
            Items.Clear();
            await LoadRooms();

            if (Items.Any())
                ListViewHeaderText = string.Empty;
            else
                ListViewHeaderText = noItemsText;

            IsRefreshing = false;
            IsBusy = false;
            Log.Track("Exit ExecuteRefreshCommand");
        }


        ICommand _loadNodesCommand;
        /// <summary>
        /// Execute starts the async merge and returns without waiting for it.
        /// </summary>
        public ICommand LoadNodesCommand => _loadNodesCommand ?? (_loadNodesCommand = new Command(async () => await LoadNodesCommandAsync()));

        public ICommand LoadBanners
        {
            get;
            set;
        }

        /// <summary>
        /// The top level calls GetAllNodes(0), and any exception there is treated as an expired
        /// session and leads to logout. A folder calls GetNode with the parent Id. The fresh items
        /// are then merged into Items rather than replacing it, so the list keeps its order.
        /// </summary>
        async Task LoadNodesCommandAsync()
        {
            IEnumerable<Item> items = new List<Item>();

            // Only on Android is the refresh indicator switched on here and off at the end; other
            // platforms leave IsRefreshing unchanged in this method.
            if (Device.OS == TargetPlatform.Android) {
                Device.BeginInvokeOnMainThread(() => IsRefreshing = true);
                IsRefreshing = true;
            }

            if (ParentItem == null) {
                Title = Branding.Texts.MainPageTextRootLevelTitle;
                IsRootLevel = true;
                try {
                    items = await _remoteService.GetAllNodes(0);
                    if (items != null) {
                        // Branding and banners are fetched only after a successful top-level load,
                        // not on folder pages.
                        DownloadAndApplyCustomBranding.Execute(null);
                        if (App.LoadBanners)
                            LoadBanners.Execute(null);
                    }
                }
                catch (Exception) {
                    logout(true);
                }
            }
            if (ParentItem != null) {
                Title = ParentItem.Name;
                items = await _remoteService.GetNode(ParentItem.Id);
            }
            if (items != null && items.Count() >= 0) {
                var changedItems = new List<Item>();
                Item localItem = null;
                foreach (var item in items) {
                    // New items are inserted at their sorted place by AddNewItem, not appended.
                    if (!Items.Contains(item))
                        AddNewItem(item); //add new remote item into collection at current position
                    localItem = Items.First(x => x.Id == item.Id);
                    // When the entry with the same Id has different Details, the fresh item is
                    // placed right after it and listed for the removal pass below.
                    if (localItem != null && localItem.Details != item.Details) {
                        Items.Insert(Items.IndexOf(localItem) + 1, item);
                        changedItems.Add(item);
                    }
                }
                foreach (var item in Items) //check if local items were deleted remotely
                {
                    if (!items.Contains(item)) {
                        changedItems.Add(item);
                    }
                }
                // Removal waits until both loops are done, because changing Items while a foreach
                // runs over it would throw.
                foreach (var item in changedItems) {
                    if (Items.Select(x => x.Id == item.Id) != null)
                        Items.Remove(item); //remove old local item
                }
            }
            HasFiles = Items.OfType<FileItem>().Any();
            if (Device.OS == TargetPlatform.Android) {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// With expired true, only the stored token is cleared and the server is not called.
        /// Otherwise it blocks on the server logout. Then RememberUsername clears only the
        /// password, and if neither remember setting is on, username, password and token are all
        /// cleared. Last, it opens the login page.
        /// </summary>
        void logout(bool expired)
        {
            if (!expired){
                if(_remoteService != null)
                {
                    _remoteService.LogoutAsync().Wait();

                }
                else
                {

                }
               
            } else{
                Settings.TokenSettings = string.Empty;
            }
            App.ShowingLoginPage = false;
            App.Authenticated = false;
            if (Settings.RememberUsernameSettings) {
                Settings.PasswordSettings = string.Empty;
            }
            else if (!Settings.RememberUsernameAndPasswordSettings) {
                Settings.UsernameSettings = string.Empty;
                Settings.PasswordSettings = string.Empty;
                Settings.TokenSettings = string.Empty;
            }

            App.OpenLoginPageCommand.Execute(true);
        }

        /// <summary>
        /// Expects Items to be sorted already. The first loop skips entries whose type sorts
        /// earlier, and the second advances through same-type entries until the new name sorts
        /// before one. Example: [room A, folder B, folder D, file X] with new folder C stops at
        /// index 1, passes B, breaks at D, and inserts at 2.
        /// </summary>
        void AddNewItem(Item item)
        {
            var i = 0;
            for(; Items.Count > i && SortOrder(Items[i].Type) < SortOrder(item.Type); i++)
            {
            }
            
            if (Items.Count > i) {
                for (; Items.Count > i; i++) {

                    // string.Compare without options uses the current culture's ordering.
                    var compared = string.Compare(item.Name, Items[i].Name);

                    if (compared < 0 || item.Type != Items[i].Type)
                        break;

                }
            }
            Items.Insert(i, item);
        }

        /// <summary>
        /// Rooms come first, then folders, then files. Any other type string sorts last.
        /// </summary>
        int SortOrder(string type)
        {
            switch (type)
            {
                case "room":
                    return 0;
                case "folder":
                    return 1;
                case "file":
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// A cancelled prompt does nothing. At the top level parentId stays null.
        /// ConfigureAwait(true) resumes on the captured context before the reload is started.
        /// </summary>
        private async Task CreateRoomOrFolder(bool subroom)
        {
            var result = await UserDialogs.Instance
                .PromptAsync(string.Format(Branding.Texts.CreateNodeMessage, subroom == true ? Branding.Texts.CreateRoom : Branding.Texts.CreateFolder), Branding.Texts.CreateNodeTitle,
                Branding.Texts.ButtonTextOK, Branding.Texts.ButtonTextCancel, Branding.Texts.AddFolderCommandTextHint);
            if (result.Ok) {
                int? parentId = default(int?);
                if (ParentItem != null)
                    parentId = ParentItem.Id;

                await _remoteService.CreateNode(parentId, result.Text, subroom).ConfigureAwait(true);
                LoadNodesCommand.Execute(null);
            }
        }

        /// <summary>
        /// Uploads the file another app handed over into this folder, encrypted when its room is,
        /// and then drops the import.
        /// </summary>
        private async Task UploadImportedFile()
        {
            var fileName = App.FileImportService.PendingImportFilename;
            using (var stream = App.FileImportService.GetStream())
            {
                // Encryption applies when the folder lies in an encrypted room or is itself an
                // encrypted data room. The room Id passed is the folder's own for a DataRoomItem
                // and its ParentRoomId otherwise.
                if (ParentItem.ParentRoomIsEncrypted || (ParentItem as DataRoomItem)?.IsEncrypted == true)
                {
                    await DependencyService.Get<ITripleCrypt>().EncryptFile(stream, ParentItem.Id, ParentItem is DataRoomItem ? ParentItem.Id : ParentItem.ParentRoomId, fileName, null);
                }
                else
                {
                    // The plain path copies the whole stream into memory and uploads the bytes in
                    // one call, with their length and a Confidential classification.
                    var bytes = new System.IO.MemoryStream();
                    stream.CopyTo(bytes);
                    await _remoteService.UploadFile(ParentItem.Id, fileName, (int)Classification.Confidential, bytes.ToArray(), null, null, bytes.Length, null, null);
                }
            }
            // Runs after the using block has disposed the stream, and on both paths, so the import
            // is offered only once.
            App.FileImportService.DeletePendingImport();
            LoadNodesCommand.Execute(null);
        }

        /// <summary>
        /// Returns the action instead of running it, so the item is recorded only when the user
        /// picks Move. Setting the flag is what makes PasteCommand and its cancel relevant.
        /// MoveItems must not be null.
        /// </summary>
        private Action AddItemToMoveList(Item item)
        {
            return new Action(() =>
            {
                NodeViewModel.MoveItems.Add(item);
                NodeViewModel.NodeTransactionInProgress = true;
            });
        }

        /// <summary>
        /// Same deferred pattern for Copy. CopyItems must not be null when the option is picked.
        /// </summary>
        private Action AddItemToCopyList(Item item)
        {
            return new Action(() =>
            {
                NodeViewModel.CopyItems.Add(item);
                NodeViewModel.NodeTransactionInProgress = true;
            });
        }
    }
}
