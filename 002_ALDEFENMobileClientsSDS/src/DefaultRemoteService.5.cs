using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using ALDEFEN.SecureDataSpace.Client.Services;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Clients.SDS.Branding;
using static ALDEFEN.Mobile.Clients.SDS.Utilities;
using Proxy = ALDEFEN.SecureDataSpace.Client.Services.NodesFiles;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class DefaultRemoteService : IRemoteService
    {
        #region Public Main API
        public async Task<FileData> FinishUploadAsync(string uploadId, string resolution = null)
        {
            if (String.IsNullOrWhiteSpace(uploadId))
            {
                throw new ArgumentNullException(nameof(uploadId), "You have to call InitFileUpload in advanced!");
            }

            try
            {
                // Subscribers to "Update_Timer" are notified before the network call so a long
                // finalise counts as activity.
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                Log.Track($"Finalized upload {uploadId}");
                var proxy = new Proxy(HostUri);
                var accessToken = await GetTokenAsync();
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, resolution: resolution).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                // Exceptions not handled by the general handler show the upload-failed dialog. The
                // method then returns null instead of throwing.
                if (!HandleGeneralExceptions(ex))
                {
                    HandleUnknownException(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return null;
        }

        public async Task<FileData> FinishUploadAsync(string uploadId, FileKey fileKey)
        {
            if (String.IsNullOrWhiteSpace(uploadId))
            {
                throw new ArgumentNullException(nameof(uploadId), "You have to call InitFileUpload in advanced!");
            }

            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                var proxy = new Proxy(HostUri);
                var accessToken = await GetTokenAsync();
                // With "autorename", a name clash is resolved by the server instead of failing.
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, fileKey, resolution: "autorename").ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    HandleUnknownException(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return null;
        }

        public async Task<FileData> FinishUploadAsync(FileKey fileKey)
        {
            // This overload depends on _fileUploadResponse having been set by an earlier upload
            // start.
            if (_fileUploadResponse == null)
            {
                throw new ArgumentNullException("fileUploadResponse", "You have to call InitFileUpload in advanced!");
            }

            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                var proxy = new Proxy(HostUri);
                var accessToken = await GetTokenAsync();
                // The stored response supplies the upload id. The field itself is not cleared
                // here.
                var response = _fileUploadResponse;
                var uploadId = response.UploadId;
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, fileKey, resolution: "autorename");

                return result;
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    HandleUnknownException(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return null;
        }

        public async Task LoadThumbnails(List<Item> files)
        {
            // Only image files that have no thumbnail yet are processed. Their loads run
            // concurrently and are awaited together at the end.
            var tasks = files.Where(x => x is FileItem && (x as FileItem).FileType == FileType.Image && !x.IsThumbnailAvailable).Select(async x =>
            {
                var file = x as FileItem;
                var fileStorage = DependencyService.Get<IFileStorage>();
                var thumbnailService = DependencyService.Get<IThumbnailService>();

                var thumbnailLocalFilename = file.FullPath;
                // The extension is cut at the last dot, so "a.b.jpg" becomes "a.b" and the target
                // becomes "a.b_thumb.dat".
                var nameWithoutExtension = thumbnailLocalFilename.Name.Substring(0, thumbnailLocalFilename.Name.LastIndexOf("."));
                var targetThumbFilename = new LocalFilename(Uri.UnescapeDataString(file.FullParentPath.FullName), nameWithoutExtension + "_thumb.dat");
                file.ThumbnailPath = targetThumbFilename;

                var thumbExists = await fileStorage.FileExistsAsync(targetThumbFilename);
                // The thumbnail is fetched even when a local file exists, because the two are
                // compared by size below.
                var thumbBytes = await GetCachedItemAsync(async () => await DownloadFileInMemoryAsync(file.Id, new Options { ThumbnailPngOnly = true }));
                if (thumbExists)
                {
                    try
                    {
                        using (var stream = await fileStorage.OpenFileAsync(targetThumbFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            var thumbExistsBytes = new byte[stream.Length];
                            await fileStorage.ReadFileAsync(stream, thumbExistsBytes, 0, thumbExistsBytes.Length);

                            // Keep the cached file only when it has more than 50 bytes and is more
                            // than 50 bytes larger than the downloaded thumbnail. For example, 400
                            // cached bytes against 300 downloaded keeps the cached file, while 340
                            // downloaded keeps the download.
                            if (thumbExistsBytes.Length > 50 && thumbExistsBytes.Length > thumbBytes.Length + 50)
                            {
                                thumbBytes = thumbExistsBytes;
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // file does not exist -> create it new
                    }
                }

                if (thumbBytes != null)
                {
                    // FileMode.Create overwrites any existing thumbnail file with the chosen
                    // bytes.
                    using (var stream = await fileStorage.OpenFileAsync(targetThumbFilename, FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        await fileStorage.WriteFileAsync(stream, thumbBytes, 0, thumbBytes.Length);
                    }

                    var image = await thumbnailService.LoadFromFilename(targetThumbFilename);
                    if (image != null)
                    {
                        // Once the image is loaded into memory
                        // we can remove the thumbnail file from disk
                        // since we don't need to cache it...
                        try {
                            await fileStorage.DeleteAsync(targetThumbFilename);
                        } catch {
                            // If deleting the temporary file fails, ThumbnailPath is cleared. On a
                            // successful delete it still names the removed file.
                            @file.ThumbnailPath = null;
                        }
                        
                        // The factory builds a new MemoryStream on every call, so the image source
                        // can be read more than once from the same bytes.
                        file.ThumbnailImageSource = ImageSource.FromStream(() => new MemoryStream(image));
                    }
                }
            });

            // await all the task!
            await Task.WhenAll(tasks);
        }

        public async Task<string> CreateDownloadLink(int fileId)
        {
            try
            {
                var accessToken = await GetTokenAsync();
                var proxy = new Proxy(HostUri);
                var token = await proxy.GenerateDownloadToken(accessToken, fileId).ConfigureAwait(false);

                // The link is the host followed by /downloads/ and the one-time token.
                var url = $"{HostUri}/downloads/{token}";

                return url;
            }
            catch (Exception)
            {
                // Any failure yields null without showing a dialog. Callers must check the result.
                return null;
            }
        }

        public async Task<byte[]> DownloadFileWithProgressAsync(FileItem fileItem, IProgress<float> progress = null, CancellationToken cancellationToken = new CancellationToken(), int? chunkSize = null)
        {
            if (!IsHostSet())
            {
                return null;
            }

            if (progress == null)
            {
                // A default progress sink lets the proxy always report progress without a null
                // check.
                progress = new Progress<float>();
            }

            // The PIN lock timer stays suspended for the whole download and decryption. Every exit
            // path below resets it, including the null result and the exception path.
            App.PinViewModel.SuspendAppPinTimer = true;

            try
            {
                // call to suspend app pin
                App.PinViewModel.UpdateLastActivity(true);

                var proxy = new Proxy(HostUri, cancellationToken);
                var accessToken = await GetTokenAsync();
                var fileId = fileItem.Id;
                // Size.Value throws when the size is unknown. The catch below handles that like
                // any other download failure.
                long size = fileItem.Size.Value;

                var bytes = await proxy.DownloadFileWithProgress(accessToken, fileId, size, progress, chunkSize).ConfigureAwait(false);

                // now the file is ready for en/decryption. Also the decryption
                // process maybe takes a little time - so we should be save from some timeouts :)
                if (fileItem.ParentRoomIsEncrypted)
                {
                    // Decryption needs the item's password and its parent room id, and may return
                    // null.
                    bytes = await DependencyService.Get<ITripleCrypt>().DecryptFile(bytes, fileItem.Id, fileItem.EncryptionPassword, fileItem.ParentRoomId).ConfigureAwait(false);
                }

                if (bytes == null)
                {
                    App.PinViewModel.SuspendAppPinTimer = false;
                    return null;
                }

                App.PinViewModel.SuspendAppPinTimer = false;

                return bytes;
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    // A cancelled download, direct or wrapped as the inner exception, is not
                    // reported to the user.
                    if (ex.GetType() != typeof(TaskCanceledException) && ex.InnerException?.GetType() != typeof(TaskCanceledException))
                    {
                        HandleUnknownException(Texts.RemoteErrorCantDownloadFileTextTitle, Texts.RemoteErrorCantDownloadFileTextMessage, ex);
                    }
                }
            }

            // This is reached only after an exception, so the timer is released here as well.
            App.PinViewModel.SuspendAppPinTimer = false;

            return null;
        }

        public async Task<FileData> UploadFileAsync(int parentId, string fileName, byte[] bytes, IProgress<float> progress = null, long? fileSize = null, DateTime? expireAt = null, string notes = null, int? chunkSize = null,
                                                    FileKey fileKey = null, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                var proxy = new Proxy(HostUri, cancellationToken);
                var accessToken = await GetTokenAsync();

                // The upload is created before the bytes are sent, and the server-side name clash
                // is resolved by "autorename".
                var response = await proxy.CreateFileUpload(accessToken, parentId, fileName, fileSize, expireAt, resolution: "autorename");
                var uploadId = response.UploadId;

                // call to suspend app pin
                App.PinViewModel.UpdateLastActivity(true);

                if (progress == null)
                {
                    // A no-op progress is used when the caller passes none.
                    progress = new Progress<float>(value => { });
                }

                await proxy.UploadFileWithProgress(bytes, uploadId, progress, fileName, chunkSize);

                //finish upload
                await FinishUploadAsync(uploadId, fileKey);

                // The caller receives the response from creating the upload, not the finalise
                // result.
                return response;
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    HandleUnknownException(Texts.RemoteErrorCantUploadFileTextTitle, Texts.RemoteErrorCantUploadFileTextMessage, ex);
                }

                return null;
            }
        }
        #endregion Public Main API
    }
}
