using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALDEFEN.Mobile.Clients.SDS;
using System.Net.Http;
using System.Net.Http.Headers;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Services;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Models;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using Acr.UserDialogs;
using Android.App;
using Android.Media;
using Android.Support.V4.Content;
using ALDEFEN.Mobile;
using System.IO;
using Xamarin;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    public class AndroidRemoteService
    {
        private const string protocolName = "https://";
        private const string apiEndpoint = "/api/v3/";

        private IFileStorage storage;

        public AndroidRemoteService()
        {
            // An empty or whitespace setting is replaced by the default and written back, so later
            // reads see the default too.
            if (string.IsNullOrWhiteSpace(Settings.HostUriSettings))
            {
                Settings.HostUriSettings = Settings.HostUriDefault;
            }

            DefaultRemoteService.SetupFileTypeIconList();
            storage = new DefaultFileStorage();
        }


        /// <summary>
        /// Read live from the settings, as the token is, so a later login to another host is
        /// followed. Both the scheme prefix and the API path are stripped first, so a stored
        /// setting with or without them resolves to the same host.
        /// </summary>
        public Uri HostUri { get { return new Uri(LoginViewModel.GetValidHostUrl(Settings.HostUriSettings.Replace(protocolName, string.Empty).Replace(apiEndpoint, string.Empty))); } }

        public string Token { get { return Settings.TokenSettings; } }



        
        
        /// <summary>
        /// This never throws. On any failure the error is logged and the items parsed so far are
        /// returned, which may be a partial or empty list.
        /// </summary>
        public async Task<IEnumerable<Item>> GetNode(int id, bool ignoreBanner, int depth)
        {
            var items = new List<Item>();
            try
            {
                // The app's remote service lists and parses the nodes.
                items.AddRange(await DependencyService.Get<IRemoteService>().GetNode(id, ignoreBanner, depth).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                Log.Write(e);
            }
            return items;
        }

        public async Task DeleteNode(Item node)
        {
            try
            {
                // Exact type comparison is used, so subclasses of these item types fall through to
                // the file deletion call.
                if (node.GetType() == typeof(DataRoomItem) || node.GetType() == typeof(SubRoomItem))
                {
                    var service = new NodesRooms(HostUri);
                    await service.DeleteRoom(Token, node.Id).ConfigureAwait(false);
                }
                else if (node.GetType() == typeof(FolderItem))
                {
                    var service = new NodesFolders(HostUri);
                    await service.DeleteFolder(Token, node.Id).ConfigureAwait(false);
                }
                else
                {
                    var service = new NodesFiles(HostUri);
                    await service.DeleteFile(Token, node.Id).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Reported, then passed on: the caller must not take the node as deleted.
                Insights.Report(ex);
                throw;
            }
        }

        /// <summary>
        /// This holds the most recent upload session for the instance. Chunk uploads use it, so
        /// only one upload can be in progress per service at a time.
        /// </summary>
        private CreateFileUploadResponse _fileUploadResponse;

        public async Task<CreateFileUploadResponse> InitFileUpload(
            int parentId,
            string fileName,
            ALDEFEN.SecureDataSpace.Client.Models.Classification classification,
            long? size,
            DateTime? expireAt,
            string notes = null)
        {
            // A failed start leaves no session, so no chunk goes to an earlier upload.
            _fileUploadResponse = null;
            try
            {
                var service = new NodesFiles(HostUri);

                _fileUploadResponse = await service.CreateFileUpload(Token, parentId, fileName,
                        classification, size, expireAt.HasValue ? new Expiration { EnableExpiration = true, ExpireAt = expireAt } : null, notes).ConfigureAwait(false);

                return _fileUploadResponse;
            }
            catch (Exception ex)
            {
                Insights.Report(ex);
            }

            return null;
        }

        public async Task<bool> UpdateFileUpload(byte[] bytes, Range range)
        {
            // This guards against sending chunks before a session has been created on this
            // instance.
            if (_fileUploadResponse == null)
                throw new ArgumentNullException("fileUploadResponse", "You have to call InitFileUpload in advanced!");

            try
            {
                // Activity is recorded before each chunk is sent.
                App.PinViewModel.UpdateLastActivity(true);

                var service = new NodesFiles(HostUri);

                await service.UploadFile(Token, _fileUploadResponse.UploadId, bytes, range).ConfigureAwait(false);

                return true;
            }
            catch (Exception ex)
            {
                Insights.Report(ex);
                return false;
            }
        }

        public async Task<FileData> CompleteUpload(string uploadId, string resolution)
        {
            // The upload id comes from the response of InitFileUpload. A blank id means no session
            // was created.
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentNullException("uploadId", "You have to call InitFileUpload in advanced!");

            try
            {
               Log.Track(string.Format("Finalized upload {0}", uploadId));

                var service = new NodesFiles(HostUri);

                // The resolution string is passed through unchanged. UploadFile uses "overwrite".
                var result = await service.CompleteFileUpload(Token, uploadId, null, null, resolution).ConfigureAwait(false);

                return new FileData { Id = result.Id, ParentId = result.ParentId, Name = result.Name };
            }
            catch (Exception ex)
            {
                Insights.Report(ex);
                return null;
            }
        }

        public async Task<string> GetFile(Item file)
        {
            try
            {
                var item = (FileItem)file;
                // No one can be asked here: an encrypted room's file is decrypted with the crypto
                // password the app stored, as the app's own list does when one is stored.
                item.EncryptionPassword = Settings.StoredEncryptionPassword;

                // The whole body is buffered in memory before it is saved to local storage.
                var bytes = await DependencyService.Get<IRemoteService>().DownloadFile(item, null).ConfigureAwait(false);

                // Saved where OpenFileStream reads it back, so the upload on close sends the edited
                // copy. On any error the method returns null instead.
                var path = await storage.GetFilePath(item).ConfigureAwait(false);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
                return path;
            }
            catch (Exception ex)
            {
                Log.Write(ex);
                return null;
            }
        }

        /// <summary>
        /// This runs the full sequence: create the session, send the content once with no range,
        /// then complete. A null session response throws inside the try, so the method returns
        /// null.
        /// </summary>
        public async Task<FileData> UploadFile(FileItem item)
        {
            try
            {
                var resp = await InitFileUpload(item.ParentRoomId, item.Name, ALDEFEN.SecureDataSpace.Client.Models.Classification.Confidential, null, null);

                byte[] bytes;
                // An item with this id is uploaded as an empty body, and local storage is not
                // opened.
                if (item.Id == Int32.MaxValue)
                {
                    bytes = new byte[0];
                }
                else
                {
                    using (var stream = await storage.OpenFileStream(item))
                    {
                        // The buffer is sized from the stream length, and the cast to int limits
                        // this path to files below 2 GB.
                        bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, (int)stream.Length);
                    }
                }
                // A new document's empty body is not sent; content that fails to go up is not
                // completed as the file.
                if (bytes.Length > 0 && !await UpdateFileUpload(bytes, null))
                    return null;
                return await CompleteUpload(resp.UploadId, "overwrite");
            }
            catch (Exception exc)
            {
                Insights.Report(exc);
            }

            return null;

        }

    }
}
