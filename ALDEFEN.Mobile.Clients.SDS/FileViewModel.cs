/*
 * View model that loads a file's metadata, downloads the file with progress, decrypts it when it
 * is encrypted, and then shows its local path or hands it to another app. Init builds three
 * reactive commands and chains them through WhenAnyValue: a `_fileNode` with a positive Size runs
 * LoadFileData, a FileItem that is not downloaded runs Download, and Downloaded turning true runs
 * GetFilePath. LoadFileData's handler decides between a fresh download and the local copy by
 * setting either FileItem or Downloaded. One CancellationTokenSource, created in Init, is shared
 * by the download, the cache delete, Cancel, the dialog's cancel and Dispose.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.DeviceInfo;
using Acr.UserDialogs;
using Plugin.Connectivity;
using ReactiveUI;
using Splat;
using Device = Xamarin.Forms.Device;
using FormsApplication = Xamarin.Forms.Application;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class FileViewModel : BaseViewModel
    {
        /// <summary>
        /// Item passed to the constructor; every step reads its id, type, encryption password and
        /// parent room from it, and GetFilePath sets its Downloaded flag.
        /// </summary>
        private readonly FileItem _fileNode;
        private IRemoteService _remoteService;
        private bool _downloaded;
        private bool _isEncrypted;
        /// <summary>
        /// Metadata chosen by LoadFileData's handler; Download fetches this item, not its command
        /// parameter.
        /// </summary>
        private FileItem _fileItem;
        private IFileStorage _fileService;
        private IPhotosService _photosService;
        /// <summary>
        /// Resolved only on the first encrypted file that GetFilePath opens.
        /// </summary>
        private ITripleCrypt _tripleCryptService;
        private IOpenIn _openIn;
        private float _progressValue;
        private bool _displayContent = true;
        private string _urlPathSegment;
        /// <summary>
        /// Created by Init only when still null, so later Init calls reuse the same source and its
        /// token.
        /// </summary>
        private CancellationTokenSource cts;

        /// <summary>
        /// Does not call Init, so the commands stay null and nothing loads until Init is called.
        /// </summary>
        public FileViewModel(FileItem fileNode) {
            _fileNode = fileNode;
            _fileService = DependencyService.Get<IFileStorage>();
            _remoteService = DependencyService.Get<IRemoteService>();
            _openIn = Locator.Current.GetService<IOpenIn>();
            _photosService = DependencyService.Get<IPhotosService>();
            Paused = true;
        }

        private INavigation _navigation;

        /// <summary>
        /// Copies the encryption flag before Init runs, and Init starts loading at once; share
        /// makes open-in use share mode instead of an external app.
        /// </summary>
        public FileViewModel(FileItem fileNode, INavigation navigation, bool share = false) {
            _fileNode = fileNode;
            _navigation = navigation;
            IsEncrypted = fileNode.IsEncrypted;
            this._share = share;
            _fileService = DependencyService.Get<IFileStorage>();
            _remoteService = DependencyService.Get<IRemoteService>();
            _openIn = Locator.Current.GetService<IOpenIn>();
            _photosService = DependencyService.Get<IPhotosService>();
            Paused = true;
            Init();
        }

        /// <summary>
        /// Each of these three commands is created in Init and ignores its parameter, working on
        /// `_fileNode` or FileItem instead.
        /// </summary>
        public ReactiveCommand<bool, string> GetFilePath { get; private set; }

        public ReactiveCommand<FileItem, bool> Download { get; private set; }

        public ReactiveCommand<FileItem, FileItem> LoadFileData { get; private set; }
        /// <summary>
        /// Only created on iOS, in Init, for files that are handed to open-in rather than shown in
        /// the app.
        /// </summary>
        private IProgressDialog progressDialog;

        /// <summary>
        /// Does nothing without a source or after cancellation; unlike cancelDownload, it leaves
        /// the progress dialog in place.
        /// </summary>
        public void Cancel() {
            if (cts != null && !cts.IsCancellationRequested) {
                Paused = true;
                cts.Cancel();
            }
        }

        /// <summary>
        /// Gets or sets the value of the progress bar.
        /// </summary>
        public float ProgressValue
        {
            get { return _progressValue; }
            // Holds a fraction from 0 to 1: Download stores a reported 57.8 as 0.578.
            set { this.RaiseAndSetIfChanged(ref _progressValue, value); }
        }

        private bool _share;

        private bool _isDownloading;

        /// <summary>
        /// Gets or sets whether file is downloading or not
        /// </summary>
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set { this.RaiseAndSetIfChanged(ref _isDownloading, value); }
        }

        /// <summary>
        /// Gets or sets the file item
        /// </summary>
        public FileItem FileItem
        {
            get { return _fileItem; }
            set { this.RaiseAndSetIfChanged(ref _fileItem, value); }
        }

        /// <summary>
        /// Gets or sets whether file is downloaded or not
        /// </summary>
        public bool Downloaded
        {
            get { return _downloaded; }
            set
            {
                // OpenInCommand's can-execute is `() => Downloaded`, so views bound to it are told
                // to re-query whenever this flag changes.
                this.RaiseAndSetIfChanged(ref _downloaded, value);
                if (OpenInCommand != null) {
                    (OpenInCommand as Command).ChangeCanExecute();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the file is a public key encrypted file
        /// </summary>
        public bool IsEncrypted
        {
            get { return _isEncrypted; }
            set { this.RaiseAndSetIfChanged(ref _isEncrypted, value); }
        }

        /// <summary>
        /// Displayed content or progress
        /// </summary>
        public bool DisplayContent
        {
            get { return _displayContent; }
            set { this.RaiseAndSetIfChanged(ref _displayContent, value); }
        }

        private int rotateAngle;

        public int RotateAngle
        {
            get { return rotateAngle; }
            set { this.RaiseAndSetIfChanged(ref rotateAngle, value); }
        }

        private StreamImageSource _rotatedPhoto;

        public ImageSource RotatedPhoto
        {
            get { return _rotatedPhoto; }
            // Only stream-backed sources are accepted; any other ImageSource makes the cast throw.
            set { this.RaiseAndSetIfChanged(ref _rotatedPhoto, (StreamImageSource) value); }
        }

        private string filePath;

        public string FilePath
        {
            get { return filePath; }
            set
            {
                this.RaiseAndSetIfChanged(ref filePath, value);
                // Content shows when a path is known or a download is running; an empty path while
                // idle hides it.
                DisplayContent = !string.IsNullOrEmpty(value) || IsDownloading;
            }
        }

        private ICommand openInCommand;

        public ICommand OpenInCommand
        {
            get { return openInCommand; }
            set { this.RaiseAndSetIfChanged(ref openInCommand, value); }
        }

        public string UrlPathSegment
        {
            get { return _urlPathSegment; }
            set { this.RaiseAndSetIfChanged(ref _urlPathSegment, value); }
        }

        public IScreen HostScreen { get; private set; }

        /// <summary>
        /// Set true by the constructors and Cancel and false by Init; this class never reads it.
        /// </summary>
        public bool Paused { get; set; }

        /// <summary>
        /// Builds the commands and their handlers; each call makes new LoadFileData, Download and
        /// GetFilePath commands, while OpenInCommand is built only once.
        /// </summary>
        public void Init()
        {
            Paused = false;
            if (cts == null) {
                cts = new CancellationTokenSource();
            }

            // The condition matches exactly the cases in which GetFilePath later runs open-in on
            // iOS; bool.Parse throws if the branding flag is not "True" or "False".
            if (Device.OS == TargetPlatform.iOS && progressDialog == null) {
                if (_fileNode.FileType != FileType.Document || !bool.Parse(Branding.Texts.FeatureMultimediaIntegration) || (_fileNode.FileType == FileType.Document && _fileNode.IsEncrypted || _share)) {
                    progressDialog = UserDialogs.Instance.Progress(new ProgressDialogConfig {
                        AutoShow = true,
                        CancelText = Branding.Texts.ButtonTextCancel,
                        IsDeterministic = true,
                        OnCancel = () => { this.cancelDownload(); },
                        Title = Branding.Texts.DocumentViewerPageDownloadingProgressText
                    });

                    // AutoShow displays the dialog on creation, so it is hidden again here; the
                    // first progress report in Download shows it.
                    progressDialog.Hide();
                }
            }

            // Offline, the local node itself becomes the result, so the rest of the chain runs on
            // cached data; online, the server's metadata for `_fileNode.Id` is used.
            LoadFileData = ReactiveCommand.CreateFromTask<FileItem, FileItem>(x => {
                IsDownloading = true;
                return !CrossConnectivity.Current.IsConnected
                    ? Task.FromResult(_fileNode)
                    : _remoteService.GetRemoteFileData(_fileNode.Id);
            });

            if (openInCommand == null) {
                // Does nothing until Downloaded is true, and nothing when no IOpenIn is registered
                // with Locator.
                OpenInCommand = new Command(async () => {
                    if (Downloaded) {
                        if (_openIn != null) {
                            try {
                                string path = await _fileService.GetFilePath(_fileNode);

                                if (_fileNode.IsEncrypted || IsEncrypted) {
                                    // Encrypted files are opened from their decrypted copy, e.g.
                                    // ".../sspdata/files/a.pdf" becomes ".../sspdata/dec/a.pdf".
                                    path = path.Replace("sspdata/files", "sspdata/dec");
                                }

                                if (Device.OS == TargetPlatform.iOS) {
                                    if (this._share) {
                                        await _openIn.OpenActivity(path, _fileNode.Name, string.Empty, true);
                                    } else {
                                        // Gives the user a choice between the share sheet (last
                                        // argument true) and an external app (false); the third
                                        // option only closes the sheet.
                                        UserDialogs.Instance.ActionSheet(new ActionSheetConfig {
                                            Options = {
                                                new ActionSheetOption(Branding.Texts.OpenInShareText, async () => {
                                                    await _openIn.OpenActivity(path, _fileNode.Name, string.Empty, true);
                                                }),
                                                new ActionSheetOption(Branding.Texts.OpenInExternalAppText, async () => {
                                                    await _openIn.OpenActivity(path, _fileNode.Name, string.Empty, false);
                                                }),
                                                new ActionSheetOption(Branding.Texts.AlertClosePageTitle)
                                            }
                                        });
                                    }
                                } else {
                                    // On non-iOS platforms the page, where there is one, is popped
                                    // before an encrypted file is handed to another app.
                                    if (_fileNode.IsEncrypted && _navigation != null) {
                                        await _navigation.PopAsync();
                                    }

                                    // Other platforms get no choice: the share flag passed to the
                                    // constructor picks the mode.
                                    await _openIn.OpenActivity(path, _fileNode.Name, string.Empty, this._share);
                                }
                            }
                            catch (Exception) {
                                // Any failure in the path lookup, the page pop or the open-in is
                                // shown as an alert and not rethrown.
                                await UserDialogs.Instance.AlertAsync(Branding.Texts.AlertTextCantOpenExternalApp, Branding.Texts.AlertTitleCantOpenExternalApp, Branding.Texts.ButtonTextOK);
                            }
                        }
                    }
                }, () => Downloaded);
            }

            // A null result means no remote data was returned, so the locally stored record for
            // this id is deleted and nothing else happens.
            LoadFileData.Subscribe(async result => {
                if (result == null) {
                    await _fileService.DeleteFile(_fileNode.Id, typeof(FileItem), cts.Token);
                    return;
                }
                IsEncrypted = _fileNode.IsEncrypted;
                Downloaded = _fileNode.Downloaded;
                if (Downloaded) {
                    FileItem = _fileNode;
                }

                // Reached when the node is not on disk; the result is marked not downloaded so
                // that assigning it to FileItem below starts Download.
                if (result != null && !Downloaded) {
                    Log.Track("FileItem found in blob cache but not on disk");
                    result.Downloaded = false;
                }

                // Starts true when there is no usable local copy: FileItem stays null unless the
                // node was already downloaded.
                bool updateFile = FileItem == null || !FileItem.Downloaded;

                // if our LastModificationDate is unknown and server provides one, update
                if (FileItem != null && string.IsNullOrWhiteSpace(FileItem.LastChangeDate) && !string.IsNullOrWhiteSpace(result.LastChangeDate)) {
                    updateFile = true;
                    Log.Track("Newer file item found (1)");
                }

                // if our LastModificationDate is older then the servers ask before we update, but show old file if they don't want to
                if (FileItem != null && !string.IsNullOrWhiteSpace(FileItem.LastChangeDate)
                    && !string.IsNullOrWhiteSpace(result.LastChangeDate) && DateTime.Compare(DateTime.Parse(FileItem.LastChangeDate), DateTime.Parse(result.LastChangeDate)) < 0) {
                    Log.Track("Newer file item found (2)");
                    updateFile = await UserDialogs.Instance.ConfirmAsync("A newer version of this file was found on the server. Do you want to download it? If you click 'no' the old file is displayed", "Update File", "Yes", "No");
                }

                // Setting FileItem to a not-downloaded item makes the WhenAnyValue chain run
                // Download; setting Downloaded true instead runs GetFilePath on the local copy.
                if (updateFile) {
                    FileItem = result;
                    IsEncrypted = _fileNode.IsEncrypted;
                    Downloaded = false;
                } else {
                    Downloaded = true;
                }
            });
            // Errors from the remote metadata call end up here as an alert instead of reaching the
            // caller.
            LoadFileData.ThrownExceptions.Subscribe(async ex => {
                await UserDialogs.Instance.AlertAsync(ex.Message, "Could not load file data");
            });

            // Downloads the FileItem chosen by LoadFileData's handler, using the shared token, so
            // Cancel or the dialog's cancel button stops it.
            Download = ReactiveCommand.CreateFromTask<FileItem, bool>(x => {

                IsBusy = true;
                IsDownloading = true;
                
                // Reports are taken as percentages from 0 to 100: a report of 57.8 sets
                // ProgressValue to 0.578 and the iOS dialog to 57.
                var progress = new Progress<float>(value => {

                    if (progressDialog != null && !progressDialog.IsShowing) {
                        progressDialog.Show();

                    }
                    ProgressValue = value / 100f;

                    if (Device.OS == TargetPlatform.iOS && progressDialog != null) {
                        progressDialog.PercentComplete = (int)value;

                    }

                    // Every progress report also counts as user activity for App.PinViewModel, so
                    // a long download keeps refreshing it.
                    App.PinViewModel.UpdateLastActivity(true);

                });
                return _remoteService.Download(this.FileItem, progress, null, cts.Token);
            });

            // A true result sets Downloaded and so triggers GetFilePath; IsDownloading is left set
            // until GetFilePath's handler clears it.
            Download.Subscribe(result => {
                IsBusy = false;
                Downloaded = result;
                if (Device.OS == TargetPlatform.iOS && progressDialog != null) {
                    progressDialog.Dispose();

                }
            });

            // Clears both busy flags, closes the iOS dialog and shows the error message.
            Download.ThrownExceptions.Subscribe(ex => {
                IsBusy = false;
                IsDownloading = false;
                if (Device.OS == TargetPlatform.iOS && progressDialog != null) {
                    progressDialog.Dispose();

                }
                UserDialogs.Instance.Alert(ex.Message, "Could not download file");
            });

            // Sets IsDownloading first so that DisplayContent stays true while the path is
            // resolved.
            GetFilePath = ReactiveCommand.CreateFromTask<bool, string>(x => {
                IsDownloading = true;
                return _fileService.GetFilePath(_fileNode);
            });
            // Results are ignored unless Downloaded is still true; from here on the node itself is
            // marked downloaded.
            GetFilePath.Subscribe(async result => {
                if (!Downloaded) {
                    return;
                }

                _fileNode.Downloaded = true;

                if (IsEncrypted) {
                    // The awaits come back to the UI thread, so the property setters that raise
                    // change notifications and the open-in below run there.
                    var sourceFile = await _fileService.OpenFileStream(_fileNode);

                    // If the stream is null or unreadable, FilePath keeps its old value and the
                    // steps below run with it.
                    if (sourceFile != null && sourceFile.CanRead) {
                        // Reads the whole file into memory in one call and decrypts it in one
                        // piece.
                        var encryptedBytes = new byte[sourceFile.Length];
                        sourceFile.Read(encryptedBytes, 0, (int) sourceFile.Length);

                        if (_tripleCryptService == null) {
                            _tripleCryptService = DependencyService.Get<ITripleCrypt>();
                        }

                        // Decryption uses the id of FileItem but the password and parent room of
                        // `_fileNode`.
                        var bytes = await _tripleCryptService.DecryptFile(encryptedBytes, FileItem.Id, _fileNode.EncryptionPassword, _fileNode.ParentRoomId);

                        // An empty or null result ends here without setting a path or opening
                        // anything, and content is hidden unless an older path exists.
                        if (bytes != null && bytes.Length > 0) {
                            var destFile = await _fileService.GetDecFileStream(FileItem, CancellationToken.None);

                            if (destFile != null) {
                                // Writes the decrypted bytes from the start of the stream and
                                // disposes it before the path is published.
                                destFile.Position = 0;
                                destFile.Write(bytes, 0, bytes.Length);
                                destFile.Position = 0;
                                destFile.Dispose();

                                await Task.Delay(200);
                                // Only the storage's folder changes, as for open-in; a "files" in the
                                // name stays.
                                FilePath = result.Replace("sspdata/files", "sspdata/dec");
                            }
                        } else {
                            IsDownloading = false;
                            DisplayContent = !string.IsNullOrEmpty(FilePath) || IsDownloading;
                            sourceFile.Dispose();
                            return;
                        }
                        sourceFile.Dispose();
                    }
                } else {
                    await Task.Delay(200);                        
                    FilePath = result;
                }

                // On iOS, multimedia-integrated documents that are neither shared nor encrypted
                // stay in the app; every other case goes straight to open-in.
                if (!string.IsNullOrWhiteSpace(FilePath)) {
                    if (Device.OS == TargetPlatform.iOS) {
                        if (bool.Parse(Branding.Texts.FeatureMultimediaIntegration) && _fileNode.FileType == FileType.Document && !this._share && !_fileNode.IsEncrypted) {
                            // Do nothing
                        } else {
                            OpenInCommand.Execute(null);
                        }
                    } else {
                        OpenInCommand.Execute(null);
                    }
                }

                if (Device.OS == TargetPlatform.iOS) {
                    // Reads the EXIF orientation of the file at the current path so the view can
                    // rotate it.
                    RotateAngle = _photosService.PhotoExifInfo(FilePath);
                }

                if (Device.OS == TargetPlatform.iOS) {
                    // FromStream is lazy: RotateIfNeeded runs with whatever FilePath holds when
                    // the image asks for its stream.
                    RotatedPhoto = ImageSource.FromStream(() => _photosService.RotateIfNeeded(FilePath));
                }

                // Marks the end of the load chain; DisplayContent is then recomputed from the
                // final path.
                IsDownloading = false;

                DisplayContent = !string.IsNullOrEmpty(FilePath) || IsDownloading;
            });
            // Errors from the path lookup clear the downloading flag and are shown as an alert.
            GetFilePath.ThrownExceptions.Subscribe(async ex => {
                IsDownloading = false;
                await UserDialogs.Instance.AlertAsync(ex.Message, "Could not get path");
            });

            (from x in this.WhenAnyValue(x => x._fileNode) where x != null && x.Size > 0 select x).InvokeCommand(this, x => x.LoadFileData);
            (from x in this.WhenAnyValue(x => x.FileItem) where x != null && !x.Downloaded select x).InvokeCommand(this, x => x.Download);
            (from x in this.WhenAnyValue(x => x.Downloaded) where x select x).InvokeCommand(this, x => x.GetFilePath);
        }

        #region Private Methods

        /// <summary>
        /// Called from the iOS dialog's cancel button; it cancels the shared token and closes the
        /// dialog, but only the first time.
        /// </summary>
        private void cancelDownload() {
            if (!cts.IsCancellationRequested) {
                cts.Cancel();
                if (progressDialog != null) {
                    progressDialog.Dispose();
                }
            }
        }
               

        #endregion
        
        #region Disposable

        /// <summary>
        /// Cancels the shared token without disposing it and disposes the file storage service.
        /// </summary>
        public override void Dispose() {
            if (_fileService != null) {
                _fileService.Dispose();
            }
            if (cts != null) {
                cts.Cancel();
            }
        }

        public override void OnViewAppearing() {
            base.OnViewAppearing();
        }

        /// <summary>
        /// Leaving the page disposes the view model, which cancels any running download.
        /// </summary>
        public override void OnViewDisappearing() {
            Dispose();
            base.OnViewDisappearing();
        }

        #endregion
    }
}
