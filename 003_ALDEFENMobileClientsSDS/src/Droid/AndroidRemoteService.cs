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
using Acr.UserDialogs;
using Android.App;
using Android.Media;
using Android.Support.V4.Content;
using ALDEFEN.Mobile;
using System.IO;
using Xamarin;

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

            // Both the scheme prefix and the API path are stripped first, so a stored setting with
            // or without them resolves to the same host.
            HostUri =new Uri(LoginViewModel.GetValidHostUrl(Settings.HostUriSettings.Replace(protocolName, string.Empty).Replace(apiEndpoint, string.Empty)));

            DefaultRemoteService.SetupFileTypeIconList();
            storage = new DefaultFileStorage();
        }


        public Uri HostUri { get; set; }

        public string Token { get { return Settings.TokenSettings; } }


        private async Task<IEnumerable<ALDEFEN.SecureDataSpace.Client.Models.Node>> LoadNodesFromServerAsync(int nodeId, string filter, int depth = 1)
        {
             var nodes = (await new Nodes(HostUri).GetNodes(Token, depth, nodeId, filter, string.Empty, null).ConfigureAwait(false));
           
            // A null response gives an empty list, so callers can always enumerate the result.
            return nodes != null ? nodes.Items : new List<Node>();
        }

     
        /// <summary>
        /// File nodes are fully built and returned early. Every other node type falls through to
        /// the shared assignments at the end, which override fields set in the room, folder and
        /// subroom branches.
        /// </summary>
        private async Task<ALDEFEN.Mobile.Item> GetParsedItem(Node node, bool isChildNode = false,bool ignoreBanner = true)
        {
            Item _item = null;
            if (node.Type == Node.FileType)
            {
                var item = new ALDEFEN.Mobile.FileItem
                {
                    Id = node.Id,
                    ModDate = node.FileInfo.ModifiedAt,
                    ParentRoomId = node.RoomId,
                    Size = node.FileInfo.Size,
                    Status = node.Status,
                    MimeType = node.FileInfo.MimeType,
                    RoomName = isChildNode ? null : node.RoomName,
                    FileVersion = node.FileInfo.Version,
                    Path = node.Path,
                };

                if (node.FileInfo.Version != null && item.FileVersion == null)
                    item.FileVersion = node.FileInfo.Version;

                item.Name = node.Name;

                item.FileTypeIcon = DefaultRemoteService.GetIconFromMimeTypeList(node.FileInfo.MimeType);

                // When the node has no path, SetPath is called first. The block at 96 then
                // replaces that path with a preview location, so only the later value is kept.
                if (node.Path == null)
                    item.SetPath(HostUri);
                else if (node.Path != null && item.FileVersion != null)
                    item.Path = node.MimeType + (item.FileVersion.HasValue ? "&" + item.FileVersion.Value + "&" + "Files?baseType=preview":string.Empty);

                if (node.FileInfo.MimeType.Contains("image"))
                {
                    item.ImageBitmap = App.ImageAssemblyVersionManager.Get(item.HostUri);
                }

                if (node.Path == null)
                {
                    if (Settings.PinCodeEnabled)
                    {
                        if (!Settings.NoAuthPreview )
                        {
                            // With a PIN set and authenticated preview allowed, a preview already
                            // in local storage is used. The server preview URL is only the
                            // fallback.
                            var path = await storage.CheckItem(item, FileDownloadStatus.Preview, ItemFormat.Preview, ItemMode.Path);
                            if (path == null)
                            {
                                // The version query is appended only when a version exists.
                                // Without one the latest preview is requested.
                                path = HostUri +
                                    string.Format(DefaultRemoteService.DownloadFileUrlTemplate, item.Id, string.Empty,
                                        "preview", item.FileVersion.HasValue ? "&version=" + item.FileVersion : string.Empty);
                            }

                            item.Path = path;
                        }
                        else
                        {
                            item.Path = HostUri +
                                    string.Format(DefaultRemoteService.DownloadFileUrlTemplate, item.Id, string.Empty,
                                        "preview", item.FileVersion.HasValue ? "&version=" + item.FileVersion : string.Empty);
                        }
                    }
                    else
                    {
                        item.Path = HostUri +
                                    string.Format(DefaultRemoteService.DownloadFileUrlTemplate, item.Id, string.Empty,
                                        "preview", item.FileVersion.HasValue ? "&version=" + item.FileVersion : string.Empty);
                    }
                }

                return item;
            }
            else if (node.Type == Node.RoomType)
            {
                _item = new ALDEFEN.Mobile.DataRoomItem
                {
                    BiatChannel = node.RoomInfo.RequiresAuthentication ? 0 : 1,
                    Size = -1,
                    ModDate = node.ModDate,
                    Status = node.Status,
                    Operations = node.RoomInfo.Operations
                };
            }
            else if (node.Type == (int)Node.NodeType.Room && node.IsPhysical == false)
            {
                _item = new ALDEFEN.Mobile.DataRoomItem
                {
                    BiatChannel = node.RoomInfo.RequiresAuthentication ? 0 : 1,
                    Size = -1,
                    ModDate = node.ModDate,
                    Status = node.Status

                };
            }
            else if (node.Type == Node.FolderType || node.RoomInfo == null && node.Type == (int)Node.NodeType.Folder)
            {
                _item = new ALDEFEN.Mobile.FolderItem
                {
                    ModDate = node.ModDate,
                    Size = -1,
                    Status = node.Status,
                    Path = node.Path,
                    FolderSize = node.FolderInfo.Size
                };
            }
            else
            {
                if (node.Type == Node.SubroomType)
                {
                    _item = new ALDEFEN.Mobile.Models.SubRoomItem
                    {
                        ModDate = node.ModDate,
                        Size = -1,
                        Path = node.Path,
                        Status = node.Status
                    };
                }
                else
                {
                    _item = new Item();
                }
            }
            _item.Id = node.Id;
            _item.Name = node.Name;
            // This replaces the BiatChannel chosen from RequiresAuthentication in the room
            // branches. The result depends only on whether a PIN is enabled.
            _item.BiatChannel = Settings.PinCodeEnabled ? 1 : 0;
            _item.ParentRoomId = node.RoomId;
            _item.RoomName = node.RoomName;
            _item.Operations = node.Operations;
            // This must match the condition of the folder branch, which is the only one that
            // creates a FolderItem. If the two drift apart, the as-cast yields null and the
            // assignment throws.
            if (node.Type == Node.FolderType || node.RoomInfo == null && node.Type == (int)Node.NodeType.Folder)
            {
                (_item as FolderItem).FolderSize = node.FolderInfo.Size;
            }

            // A missing status defaults to 1, so consumers never see null here.
            if (node.Status == null)
            {
                _item.Status = 1;
            }
            return  _item;
        }


        
        
        /// <summary>
        /// This never throws. On any failure the error is logged and the items parsed so far are
        /// returned, which may be a partial or empty list.
        /// </summary>
        public async Task<IEnumerable<Item>> GetNode(int id, bool ignoreBanner, int depth)
        {
            var items = new List<Item>();
            try
            {
                var nodes = await LoadNodesFromServerAsync(id, string.Empty, depth).ConfigureAwait(false);
                foreach (var childNode in nodes)
                {
                    var item = await GetParsedItem(childNode).ConfigureAwait(false);

                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Report(e);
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
                Insights.Report(ex);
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
            try
            {
                var service = new NodesFiles(HostUri);

                _fileUploadResponse = await service.CreateFileUpload(Token, parentId, fileName,
                        classification, size, expireAt, notes).ConfigureAwait(false);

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

                return result;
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
                var service = new NodesFiles(HostUri);
                var item = (FileItem)file;

                var result = await service.GetFileAsResponse(this.Token, item.Id, ContentMode.Stream, FileContentType.Default, item.FileVersion).ConfigureAwait(false);

                // The file name from the server response is preferred. The item's own file name is
                // used only when the response has none.
                var fileName = result.GetFileName() ?? ((Item)item).GetFile();

                // The whole body is buffered in memory before it is saved to local storage.
                var bytes = await result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

                // Returns whatever SaveFileAsync yields. On any error the method returns null
                // instead.
                return await storage.SaveFileAsync(bytes, fileName).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Report(ex);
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
                var resp = await InitFileUpload(((Item)item).ParentRoomId, ((Item)item).Name, ALDEFEN.SecureDataSpace.Client.Models.Classification.CUI, null, null);

                byte[] bytes;
                // An item with this id is uploaded as an empty body, and local storage is not
                // opened.
                if (((Item)item).Id == Int32.MaxValue)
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
                await UpdateFileUpload(bytes, null);
                var res = await CompleteUpload(resp.UploadId, "overwrite");
                return res;
            }
            catch (Exception exc)
            {
                Insights.Report(exc);
            }

            return null;

        }

    }
}
