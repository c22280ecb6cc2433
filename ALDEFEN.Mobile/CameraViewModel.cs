using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using ALDEFEN.Mobile.DependencyServices;
using ReactiveUI;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using ALDEFEN.SecureDataSpace.Client.Models;
using Splat;
using static ALDEFEN.Mobile.Branding;
using Xamarin;
using Acr.UserDialogs;

using FileData = ALDEFEN.SecureDataSpace.Client.Models.FileData;

namespace ALDEFEN.Mobile
{
    public class CameraViewModel : BaseViewModel
    {
        /// <summary>
        /// The folder.
        /// </summary>
        private readonly Item folder;

        private string _status;

        private Command choice;

        private ImageSource imageSource;

        private IMediaPicker mediaPicker;

        private IProgressDialog progressDialog;

        private Command selectPictureCommand;

        private Command selectVideoCommand;

        private Command takePictureCommand;

        private Command takeVideoCommand;

        /// <summary>
        /// The ul key.
        /// </summary>
        private readonly string ulKey;
        private CancellationTokenSource cts;
        /// <summary>
        /// Created in a field initializer, so it captures the synchronization context of the thread
        /// running the constructor. The view model must be built on the UI thread, because
        /// FromCurrentSynchronizationContext throws when there is no context. The capture
        /// continuations below run on it, which lets them set ImageSource and show alerts.
        /// </summary>
        private readonly TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();


        /// <summary>
        /// Initializes a new instance of the <see cref="CameraViewModel"/> class.
        /// </summary>
        /// <param name="folder">
        /// The folder.
        /// </param>
        public CameraViewModel(Item folder)
        {
            // Exactly one of folder and ulKey is set, depending on the constructor used.
            // uploadFile sends to the upload link when ulKey is non-null, and otherwise to the
            // folder.
            Setup();
            this.folder = folder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraViewModel"/> class.
        /// </summary>
        /// <param name="ulKey">
        /// The ul key.
        /// </param>
        public CameraViewModel(string ulKey)
        {
            Setup();
            this.ulKey = ulKey;
        }



        public ImageSource ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref imageSource, value);
            }
        }

        public Command TakePictureCommand
        {
            get
            {
                // Created on first access and then reused. The async lambda makes the command
                // fire-and-forget, and canExecute always returns true.
                return takePictureCommand ?? (takePictureCommand = new Command(async () => await this.TakePicture().ConfigureAwait(false), () => true));
            }
        }

        public Command TakeVideoCommand
        {
            get
            {
                return takeVideoCommand ?? (takeVideoCommand = new Command(async () => await this.TakeVideo().ConfigureAwait(false), () => true));
            }
        }

        public Command SelectVideoCommand
        {
            get
            {
                return selectVideoCommand ?? (selectVideoCommand = new Command(async () => await this.SelectVideo().ConfigureAwait(false), () => true));
            }
        }

        public Command SelectPictureCommand
        {
            get
            {
                return selectPictureCommand ?? (selectPictureCommand = new Command(async () => await this.SelectPicture().ConfigureAwait(false), () => true));
            }
        }

        public Command Choice
        {
            get
            {
                return choice ?? (choice = new Command(() =>
                {
                    // The sheet offers photo capture, photo gallery and video gallery. Video
                    // capture is reached only through TakeVideoCommand. The close entry has no
                    // action.
                    UserDialogs.Instance.ActionSheet(new ActionSheetConfig()
                                                     .SetTitle(Texts.CameraViewModelImportPictureCommandTextTitle)
                                                     .Add(Texts.CameraViewModelImportPictureCommandTextCamera, () => this.TakePictureCommand.Execute(null))
                                                     .Add(Texts.CameraViewModelImportPictureCommandTextPhotoGallery, () => this.SelectPictureCommand.Execute(null))
                                                     .Add(Texts.CameraViewModelImportPictureCommandTextVideoGallery, () => this.SelectVideoCommand.Execute(null))
                                                     .Add(Texts.ButtonTextClose)
                                                    );
                }));

            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            private set
            {
                this.RaiseAndSetIfChanged(ref _status, value);
            }
        }

        /// <summary>
        /// Every command calls this again. The guard resolves the picker from the Splat locator
        /// only once, and keeps retrying while it is still null.
        /// </summary>
        private void Setup()
        {
            if (mediaPicker != null)
            {
                return;
            }

            var device = Locator.Current.GetService<IDevice>();

            mediaPicker = Locator.Current.GetService<IMediaPicker>();
        }

        /// <returns>
        /// The take picture.
        /// </returns>
        private async Task TakePicture()
        {
            this.Setup();

            this.ImageSource = null;

            var cameraHelper = DependencyService.Get<ICameraHelper>();
            // Both this check and IsCameraAvailable show the same alert, but only the availability
            // failure is tracked in analytics.
            var cameraEnabled = cameraHelper.IsCameraEnabled();
            if (!cameraEnabled)
            {
                UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraError, Texts.CameraViewModelTextCameraTitle, Texts.ButtonTextOK);
                return;
            }

            if (!this.mediaPicker.IsCameraAvailable)
            {
                Insights.Track("Camera - Photo Camera is unavailable");
                UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraError, Texts.CameraViewModelTextCameraTitle, Texts.ButtonTextOK);
                return;
            }

            // Cleared while the external picker is in front. The continuation sets it back to true
            // once the picker returns, whatever its result.
            Mobile.Helpers.Settings.OpenStartPageOnStopSettings = false;

            // ContinueWith with an async lambda yields a Task<Task>. Awaiting it waits only until
            // the lambda reaches its first await, so this method can finish before the upload
            // does.
            await this.mediaPicker.TakePhotoAsync(new CameraMediaStorageOptions { DefaultCamera = CameraDevice.Rear })
                // apparently there is no way to cancel a picture in progress
                // so after the user hits cancel, wait for the task to complete (and then ignore the result)
                .ContinueWith(async t =>
                {
                    Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
                    if (t.IsFaulted)
                    {
                        // The AggregateException wraps the picker's failure. Only the first inner
                        // exception is reported.
                        var baseException = t.Exception.InnerException;
                        Insights.Report(baseException, Insights.Severity.Warning);
                        Insights.Track("Camera - Photo Camera is unavailable");
                        UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraError, Texts.CameraViewModelTextCameraTitle, Texts.ButtonTextOK);

                    }
                    else if (t.IsCanceled)
                    {
                        this.Status = "Canceled";
                    }
                    else
                    {
                        // Access is checked again after a successful capture. If access is refused
                        // at this point, the photo is dropped without uploading.
                        cameraEnabled = cameraHelper.IsAccessToCamera();
                        if (!cameraEnabled)
                        {
                            UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraError, Texts.CameraViewModelTextCameraTitle, Texts.ButtonTextOK);
                            return;
                        }

                        var mediaFile = t.Result;

                        // A provisional preview from the stream. OnMediaFileReceived replaces it
                        // with a file-based source once the stream length has passed its check.
                        this.ImageSource = ImageSource.FromStream(() => mediaFile.Source);
                        await this.OnMediaFileReceived(mediaFile, false).ConfigureAwait(false);
                    }
                }, scheduler).ConfigureAwait(false);
        }

        /// <returns>
        /// The take video.
        /// </returns>
        private async Task TakeVideo()
        {
            this.Setup();

            this.ImageSource = null;

            if (!this.mediaPicker.IsCameraAvailable)
            {
                Insights.Track("Camera - Video Camera is unavailable");
                UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraTitle, Texts.CameraViewModelTextCameraError, Texts.ButtonTextOK);
                return;
            }

            Mobile.Helpers.Settings.OpenStartPageOnStopSettings = false;

            await this.mediaPicker.TakeVideoAsync(new VideoMediaStorageOptions { DefaultCamera = CameraDevice.Rear })
                // apparently there is no way to cancel a picture in progress
                // so after the user hits cancel, wait for the task to complete (and then ignore the result)
                .ContinueWith(async t =>
                {
                    Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
                    if (t.IsFaulted)
                    {
                        var baseException = t.Exception.InnerException;
                        Insights.Report(baseException, Insights.Severity.Warning);
                        Insights.Track("Camera - Video Camera is unavailable");


                        UserDialogs.Instance.Alert(Texts.CameraViewModelTextCameraTitle, Texts.CameraViewModelTextCameraError, Texts.ButtonTextOK);

                    }
                    else if (t.IsCanceled)
                    {
                        this.Status = "Canceled";
                    }
                    else
                    {
                        var mediaFile = t.Result;

                        this.ImageSource = ImageSource.FromStream(() => mediaFile.Source);
                        await this.OnMediaFileReceived(mediaFile, true).ConfigureAwait(false);
                    }
                }, scheduler).ConfigureAwait(false);
        }

        /// <returns>
        /// The select picture.
        /// </returns>
        private async Task SelectPicture()
        {
            this.Setup();
            this.ImageSource = null;

            // Cancelling the gallery arrives as TaskCanceledException and is ignored without an
            // alert. Any other failure is reported, tracked and alerted.
            try
            {
                if (!mediaPicker.IsPhotosSupported)
                {
                    Log.Track("Gallery - Photo Gallery is unavailable");
                    UserDialogs.Instance.Alert(Texts.CameraViewModelTextPhotoGalleryError, Texts.CameraViewModelTextGalleryTitle, Texts.ButtonTextOK);
                    return;
                }

                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = false;

                // Empty options leave every picker setting at its default.
                var mediaFile = await this.mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions
                {

                })
                    .ConfigureAwait(false);

                this.ImageSource = ImageSource.FromStream(() => mediaFile.Source);
                await this.OnMediaFileReceived(mediaFile, false).ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
                // apparently there is no way to cancel a picture in progress
                // so after the user hits cancel, wait for the task to complete (and then ignore the result)
                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
            }
            catch (Exception ex)
            {
                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
                Insights.Report(ex, Insights.Severity.Warning);
                Insights.Track("Gallery - Photo Gallery is unavailable");
                UserDialogs.Instance.Alert(Texts.CameraViewModelTextPhotoGalleryError, Texts.CameraViewModelTextGalleryTitle, Texts.ButtonTextOK);
            }
        }

        /// <returns>
        /// The select video.
        /// </returns>
        private async Task SelectVideo()
        {
            this.Setup();

            try
            {
                if (!mediaPicker.IsVideosSupported)
                {
                    Insights.Track("Gallery - Video Gallery is unavailable");
                    UserDialogs.Instance.Alert(Texts.CameraViewModelTextVideoGalleryError, Texts.CameraViewModelTextGalleryTitle, Texts.ButtonTextOK);
                    return;
                }

                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = false;

                var mediaFile = await this.mediaPicker.SelectVideoAsync(new VideoMediaStorageOptions())
                    .ConfigureAwait(false);
                // Unlike the other three paths, a selected video sets no preview, and the previous
                // preview is not cleared first.
                await this.OnMediaFileReceived(mediaFile, true).ConfigureAwait(false);

            }
            catch (TaskCanceledException)
            {
                // apparently there is no way to cancel a picture in progress
                // so after the user hits cancel, wait for the task to complete (and then ignore the result)
                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
            }
            catch (Exception ex)
            {
                Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
                Insights.Report(ex, Insights.Severity.Warning);
                Insights.Track("Gallery - Video Gallery is unavailable");
                UserDialogs.Instance.Alert(Texts.CameraViewModelTextVideoGalleryError, Texts.CameraViewModelTextGalleryTitle, Texts.ButtonTextOK);
            }
        }

        private void cancelUpload()
        {
            // Cancels and disposes only once. After this runs, cts must not be used again.
            if (!this.cts.IsCancellationRequested)
            {
                this.cts.Cancel();
                this.cts.Dispose();
                this.progressDialog.Dispose();
            }
        }

        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="isVideo">
        /// The is video.
        /// </param>
        /// <returns>
        /// The on media file received.
        /// </returns>
        private async Task OnMediaFileReceived(MediaFile file, bool isVideo)
        {
            // Restored before the null check, so a null result also turns the setting back on.
            Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;
            this.progressDialog = UserDialogs.Instance.Progress(new ProgressDialogConfig
            {
                AutoShow = true,
                IsDeterministic = true,
                Title = Texts.CameraViewModelProgressUploadingText
            });
            if (file != null)
            {
                // An empty stream is tracked with its path and reported as an error, and nothing
                // is uploaded.
                if (file.Source.Length <= 0)
                {
                    var properties = new Dictionary<string, string>();
                    properties.Add("File Path", file.Path);
                    Insights.Track("OnMediaFileReceived", properties);
                    Insights.Report(new ArgumentOutOfRangeException("File Stream"), Insights.Severity.Error);
                    this.progressDialog.Dispose();
                    return;
                }
                this.ImageSource = ImageSource.FromFile(file.Path);
                try
                {
                    var fileData = await this.uploadFile(file, false, isVideo)
                              .ConfigureAwait(false);

                    // Listeners are told to refresh only when the server returned a file with a
                    // non-blank name. The message is sent with this view model as sender, so
                    // subscribers must register for CameraViewModel.
                    if (fileData != null)
                    {
                        if (!string.IsNullOrWhiteSpace(fileData.Name))
                        {
                            Insights.Track(string.Format("Uploaded {0}", fileData.Name));
                            MessagingCenter.Send(this, "refresh_node_list");
                        }
                    }
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Alert(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, Texts.ButtonTextOK);
                }
            }

            this.progressDialog.Dispose();
        }

        /// <summary>
        /// The upload file.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="withExif">
        /// The with exif.
        /// </param>
        /// <param name="isVideo">
        /// The is video.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task<FileData> uploadFile(MediaFile file, bool withExif, bool isVideo)
        {
            var touchSleepService = DependencyService.Get<ITouchSleepService>();
            var remoteService = DependencyService.Get<IRemoteService>();
            // With a folder, the target is the folder's id. Without one, the ulKey string itself
            // is the target.
            var target = folder != null ? folder.Id.ToString() : this.ulKey;
            var cameraHelper = DependencyService.Get<ICameraHelper>();

            var progress = new Progress<float>(this.UpdateDialog);

            var photosService = DependencyService.Get<IPhotosService>();
            var fileData = new FileData();

            // Photos only: a resized copy is saved to the device's pictures before upload.
            if (withExif && !isVideo)
            {
                var bytes = photosService.RotateIfNeededToBytes(file.Path);
                var pictureStream = new MemoryStream(bytes);
                photosService.SaveToPictures(pictureStream, withExif);
            }

            Mobile.Helpers.Settings.OpenStartPageOnStopSettings = true;


            // && binds tighter than ||. So this returns null when the file is null, or when a
            // folder is set and its target is blank. A null file with ulKey set also returns
            // null here.
            if (this.folder != null && string.IsNullOrWhiteSpace(target) || file == null)
            {
                return null;
            }
            else if (this.ulKey != null)
            {
                fileData = await cameraHelper.UploadFile(file, this.ulKey, progress).ConfigureAwait(false);
            }
            else
            {
                // The folder upload passes the folder, which also tells whether its room is
                // encrypted.
                fileData = await cameraHelper.UploadFile(file, folder, progress).ConfigureAwait(false);
            }

            if (fileData != null)
            {
                return fileData;
            }

            return null;
        }

        /// <summary>
        /// The update dialog.
        /// </summary>
        /// <param name="progress">
        /// The progress.
        /// </param>
        private void UpdateDialog(float progress)
        {
            // The cast truncates toward zero: 99.9 shows as 99 and 0.5 shows as 0.
            this.progressDialog.PercentComplete = (int)progress;
        }
    }
}
