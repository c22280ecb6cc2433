/*
 * Finishes chunked file uploads and fetches files or download links from the remote host for a
 * partial remote-service class. Each method obtains a token through GetTokenAsync, builds a new
 * NodesFiles proxy for HostUri, and maps the result to FileData, a URL string or raw bytes.
 * FinalizeFileUpload depends on _fileUploadResponse being set by an earlier upload-start call,
 * while the CompleteUpload overloads take the upload id directly. Errors go first to
 * HandleGeneralExceptions, then to HandleUnknownException if still unhandled, and the method
 * returns null instead of rethrowing.
 */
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
using static ALDEFEN.Mobile.Branding;
using Proxy = ALDEFEN.SecureDataSpace.Client.Services.NodesFiles;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class DefaultRemoteService : IRemoteService
    {
        #region Public Main API
        /// <summary>
        /// Defaults to the "autorename" conflict strategy. The id check sits outside the try, so
        /// its ArgumentNullException reaches the caller instead of the error handlers.
        /// </summary>
        public async Task<FileData> CompleteUpload(string uploadId, string resolution = "autorename")
        {
            if (String.IsNullOrWhiteSpace(uploadId))
            {
                throw new ArgumentNullException(nameof(uploadId), "You have to call InitFileUpload in advanced!");
            }

            try
            {
                // Publishes the "Update_Timer" message to MessagingCenter subscribers before any
                // network work starts.
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                Log.Track($"Finalized upload {uploadId}");
                var proxy = new Proxy(HostUri);
                var accessToken = await GetTokenAsync();
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, resolutionStrategy: resolution).ConfigureAwait(false);

                return ToFileData(result);
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    HandleUnknownException(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            // Reached only after an exception was handled, so callers must treat null as a failed
            // completion.
            return null;
        }

        /// <summary>
        /// Same flow as the string overload, but passes the file key along and always uses
        /// "autorename".
        /// </summary>
        public async Task<FileData> CompleteUpload(string uploadId, FileKey fileKey)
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
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, fileKey, resolutionStrategy: "autorename").ConfigureAwait(false);

                return ToFileData(result);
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

        /// <summary>
        /// Takes the upload id from the stored _fileUploadResponse rather than a parameter, so
        /// InitFileUpload must have run on this instance first.
        /// </summary>
        public async Task<FileData> FinalizeFileUpload(FileKey fileKey)
        {
            if (_fileUploadResponse == null)
            {
                throw new ArgumentNullException("fileUploadResponse", "You have to call InitFileUpload in advanced!");
            }

            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                var proxy = new Proxy(HostUri);
                var accessToken = await GetTokenAsync();
                var uploadId = _fileUploadResponse.UploadId;
                var result = await proxy.CompleteFileUpload(accessToken, uploadId, fileKey, resolutionStrategy: "autorename");

                return ToFileData(result);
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

        /// <summary>
        /// Any failure, including token retrieval, yields null without logging or a user dialog.
        /// </summary>
        public async Task<string> GetDownloadUrl(int fileId)
        {
            try
            {
                var accessToken = await GetTokenAsync();
                var proxy = new Proxy(HostUri);
                var token = await proxy.GenerateDownloadToken(accessToken, fileId).ConfigureAwait(false);

                // The link is the host, which ends in a slash, followed by downloads/ and the
                // one-time token.
                return $"{HostUri}downloads/{token}";
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null right away when no host is configured, before the PIN timer is touched.
        /// </summary>
        public async Task<byte[]> DownloadFile(FileItem fileItem, IProgress<float> progress = null, int? chunkSize = null, CancellationToken cancellationToken = new CancellationToken())
        {
            if (!IsHostSet())
            {
                return null;
            }

            if (progress == null)
            {
                // A no-op reporter ensures the proxy always gets a non-null progress target.
                progress = new Progress<float>();
            }

            // Suspends the PIN timer before the try so a long download plus decryption cannot
            // trigger the lock. Each return path clears the flag again: the null result at 160,
            // success at 164, and after the catch at 179.
            App.PinViewModel.SuspendAppPinTimer = true;

            try
            {
                // call to suspend app pin
                App.PinViewModel.UpdateLastActivity(true);

                // The cancellation token is handed to the proxy constructor, so cancelling aborts
                // the transfer inside the proxy.
                var proxy = new Proxy(HostUri, cancellationToken);
                var accessToken = await GetTokenAsync();
                var fileId = fileItem.Id;
                // Size.Value throws when Size is null, and that exception ends up in the catch
                // below, giving a null result.
                long size = fileItem.Size.Value;

                var bytes = await proxy.DownloadFileWithProgress(accessToken, fileId, size, progress, chunkSize).ConfigureAwait(false);

                // now the file is ready for en/decryption. Also the decryption
                // process maybe takes a little time - so we should be save from some timeouts :)
                if (fileItem.ParentRoomIsEncrypted)
                {
                    // Replaces the downloaded ciphertext with plaintext, using the item's password
                    // and parent room id. Its result can be null, which the next check catches.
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
                    // Cancellation, whether thrown directly or wrapped as the inner exception, is
                    // dropped silently so a user-cancelled download shows no error.
                    if (ex.GetType() != typeof(TaskCanceledException) && ex.InnerException?.GetType() != typeof(TaskCanceledException))
                    {
                        HandleUnknownException(Texts.RemoteErrorCantDownloadFileTextTitle, Texts.RemoteErrorCantDownloadFileTextMessage, ex);
                    }
                }
            }

            App.PinViewModel.SuspendAppPinTimer = false;

            return null;
        }

        #endregion Public Main API
    }
}
