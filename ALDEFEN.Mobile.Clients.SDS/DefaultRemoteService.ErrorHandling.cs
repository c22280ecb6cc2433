/*
 * Turns server failures from the secure data space client into user alerts, login navigation and
 * connection messages for the remote service, alongside a few node and file operations that rely
 * on that handling. Server calls run through the client library, and on failure the exception goes
 * to HandleGeneralExceptions, which finds a BadRequestException on the exception or its inner
 * exception and reacts to 401, 404 and two 412 codes. HandleCopyMoveException runs that general
 * handling first and then adds conflict, encrypted-room and storage alerts. GetRemoteFileData and
 * the recursive node loader post "Update_Timer" through MessagingCenter before going to the
 * server, and lost connections are broadcast as "connection_state_changed" with false. Alert keeps
 * at most one pending alert per HTTP status code and shows them one after another.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static ALDEFEN.Mobile.Branding;
using Splat;
using Plugin.Connectivity;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Collections;
using Xamarin.Forms;
using ALDEFEN.Mobile.Models;
using ALDEFEN.SecureDataSpace.Client.Services;
using ALDEFEN.Mobile.Services;
using Acr.UserDialogs;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class DefaultRemoteService : IRemoteService
    {
        /// <summary>
        /// Static, so every instance of the service shares one map from string keys to FileType; it
        /// starts empty here.
        /// </summary>
        private static readonly Dictionary<string, FileType> FileTypeCollection =
            new Dictionary<string, FileType>();

        /// <summary>
        /// Pairs an AlertConfig with the HTTP status code it belongs to and an IsShowing flag,
        /// which Alert uses so an alert that is already on screen is not shown a second time.
        /// </summary>
        public class AdvancedAlertConfig
        {
            public AdvancedAlertConfig(AlertConfig config, int statusCode)
            {
                AlertConfig = config;
                StatusCode = statusCode;
            }
            
            public AlertConfig AlertConfig { get; set; }

            public bool IsShowing { get; set; }

            public int StatusCode { get; private set; }
        }

        /// <summary>
        /// Retrieve data for one file from server
        /// </summary>
        /// <param name="id">id of the node that should be returned</param>
        /// <returns></returns>
        public async Task<FileItem> GetRemoteFileData(int id)
        {
            // The timer message is sent before the id check, so it goes out even for an id that is
            // then rejected.
            Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");
            // This check sits outside the try block, so a negative id reaches the caller as an
            // ArgumentOutOfRangeException instead of going to the handlers below.
            if (id <= -1)
            {
                throw new ArgumentOutOfRangeException("id");
            }
            try
            {
                // The caller gets null both when the server returns no file and when any exception
                // was handled below, so the two cases look the same to it.
                return await Task.Run(async () =>
                {
                    var nodesFilesService = new NodesFiles(HostUri);
                    
                    var file = await nodesFilesService.GetFile(await GetTokenAsync(), id).ConfigureAwait(false);
                    
                    if (file == null) return null;

                    var fileItem = new FileItem();
                    fileItem.Id = file.Id.Value;
                    fileItem.Downloaded = false;
                    fileItem.FileType = ConvertFileType(file.FileType);
                    fileItem.Hash = file.Hash;
                    fileItem.Name = file.Name;
                    fileItem.Comment = file.Notes;
                    fileItem.Size = file.Size;
                    fileItem.Type = file.Type;
                    return fileItem;
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                if (!HandleGeneralExceptions(e))
                {
                    HandleUnknownException(e);
                }
            }
            return null;
        }

        /// <summary>
        /// Loads nodes recursively from the server.
        /// </summary>
        /// <param name="nodeId">The root node identifier.</param>
        /// <param name="filter">A search text, which is passed on to the recursive calls</param>
        /// <param name="depth">The current recursion depth, incremented by one for each level of children
        /// </param>
        /// <returns><see cref="IEnumerable{Item}" />A list of nodes, which are all children of
        /// the passed root node.</returns>
        private async Task<IEnumerable<Node>> LoadNodesFromServerAsync(int nodeId, string filter, int depth = 1)
        {
            // A timer message is sent once for each recursive call, so loading a tree of 10
            // folders sends it 11 times.
            Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            var result = await GetNodesAsync(nodeId, 0, filter).ConfigureAwait(false);


            // When GetNodesAsync returns null, an empty list is returned instead of null, so
            // callers can always enumerate the result.
            List<Node> children = new List<Node>();
            if (result != null)
            {
                foreach (var node in result)
                {
                    // Parent is cleared while this node's children are loaded and restored in the
                    // finally block, so the node keeps its parent even when the recursive call
                    // throws.
                    var parent = node.Parent;
                    node.Parent = null;
                    try
                    {
                        // Only room and folder nodes are descended into; every other node type is
                        // added as a leaf without a further server call.
                        if (node.Type == "room" || node.Type == "folder")
                        {
                            // This makes one server round trip per container node, so a tree with
                            // 50 folders costs 51 listing calls. The filter is passed down unchanged
                            // at every level.
                            node.Children = (await LoadNodesFromServerAsync(node.Id.Value, filter, depth + 1)
                                .ConfigureAwait(false)).ToList();
                        }
                    }
                    finally
                    {
                        node.Parent = parent;
                    }
                    children.Add(node);
                }

            }
            return children;    
        }


        /// <summary>
        /// Creates a new node
        /// </summary>
        /// <param name="parentId">Id of the parents node. Defaults to MyDataSpace</param>
        /// <param name="name">Folder name</param>
        /// <param name="isSubRoom">Create Room Folder or not</param>
        /// <returns><see cref="bool" /> Value, which indicates whether node creation was successfull or not</returns>
        public async Task<bool> CreateNode(int? parentId, string name, bool isSubRoom)
        {
            // Returns whatever CreateFolderOrRoomAysnc reports; isSubRoom is passed through
            // unchanged to decide between room and folder.
            return await CreateFolderOrRoomAysnc(name, parentId, isSubRoom).ConfigureAwait(false);
        }

        /// <summary>
        /// Delegates to DeleteNodeAsync; this wrapper adds no handling of its own.
        /// </summary>
        public async Task DeleteNode(Item node)
        {
            await DeleteNodeAsync(node).ConfigureAwait(false);
        }

        public async Task<bool> RenameNode(Item node)
        {
            return await RenameNodeAsync(node).ConfigureAwait(false);
        }

        /// <summary>
        /// The check uses the exact type, so a subclass of BadRequestException is not matched. Only
        /// status 409 shows the "already exists" alert and returns true; every other error returns
        /// false so the caller can keep handling it.
        /// </summary>
        private bool HandleNodeExistsException(Exception ex)
        {
            if (ex.GetType() == typeof (BadRequestException) &&
                ((BadRequestException) ex).HttpStatusCode == 409)
            {
                UserDialogs.Instance.Alert(Texts.RemoteErrorAlreadyExistsTextMessage,
                    Texts.RemoteErrorAlreadyExistsTextTitle, Texts.ButtonTextOK);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Offline according to CrossConnectivity gives false without any server call. Online, a
        /// node listing is requested, and any non-null result counts as connected.
        /// </summary>
        public async Task<bool> IsConnected(string host = "", bool showUnhandledException = false)
        {
            var response = false;

            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    return await Task.Run(async () =>
                    {
                        var data = await GetNodesAsync().ConfigureAwait(false);
                        if (data != null)
                        {
                            response = true;
                        }
                        return response;
                    }).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // A 500 with error code "-3" broadcasts that the connection was lost and
                    // leaves the result false. A 401 still counts as connected, because the server
                    // did answer and only the authentication failed.
                    if (e.GetType() == typeof(BadRequestException))
                    {
                        var badRequestException = (BadRequestException)e;

                        if (badRequestException.HttpStatusCode != null &&
                            (badRequestException.HttpStatusCode == 500 && badRequestException.ErrorCode == "-3"))
                        {
                            MessagingCenter.Send<IRemoteService, bool>(this, "connection_state_changed",
                                false);
                        }
                        else if (badRequestException.HttpStatusCode == 401)
                        {
                            response = true;
                        }
                    }
                    else if (!HandleGeneralExceptions(e) && showUnhandledException)
                    {
                        HandleUnknownException(e);
                    }
                    }
                }




                    return response;
            }

            /// <summary>
            /// Works as a queue keyed by status code. While an alert for a code is pending, further
            /// calls with that code add nothing, so two 500 errors and a 404 lead to only two
            /// alerts.
            /// </summary>
            public void Alert(int httpStatusCode, string message, string title, string okText)
            {
                if (AlertDictionary == null)
                {
                    AlertDictionary = new Dictionary<int, AdvancedAlertConfig>();
                }

                if (!AlertDictionary.ContainsKey(httpStatusCode))
                {
                    AlertDictionary.Add(httpStatusCode,
                        new AdvancedAlertConfig(new AlertConfig
                        {
                            Message = message,
                            Title = title,
                            OkText = okText,
                            OnOk = () =>
                            {
                                // Runs when the user confirms: the entry is removed, then the
                                // first remaining entry of the dictionary is shown, so pending
                                // alerts follow each other one at a time.
                                AlertDictionary.Remove(httpStatusCode);

                                if (AlertDictionary.Count > 0)
                                {
                                    var nextAlert = AlertDictionary[AlertDictionary.Keys.First()];
                                    nextAlert.IsShowing = true;
                                    UserDialogs.Instance.Alert(nextAlert.AlertConfig);
                                }
                            }
                        }, httpStatusCode));
                }

                // Only the first entry is shown from here. If it is already showing, nothing
                // happens and the new alert waits for the OK handler above.
                if (AlertDictionary.Count > 0)
                {
                    var nextAlert = AlertDictionary[AlertDictionary.Keys.First()];
                    if (!nextAlert.IsShowing)
                    {
                        nextAlert.IsShowing = true;
                        Device.BeginInvokeOnMainThread(() => { UserDialogs.Instance.Alert(nextAlert.AlertConfig); });
                    }
                }
            }

            /// <summary>
            /// Returns true when the error was dealt with here and false when the caller should
            /// handle it. While the device is offline every exception returns true with no alert.
            /// </summary>
            public bool HandleGeneralExceptions(Exception ex)
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return true;
                }

                bool result = false;
                // The client may wrap the BadRequestException, so the inner exception is checked
                // as well, one level deep only.
                var badRequestException = ex as BadRequestException;

                if (badRequestException == null)
                {
                    badRequestException = ex.InnerException as BadRequestException;
                }

                if (badRequestException != null)
                {
                    //NOT Authenticated-> return to login page
                    if (badRequestException.HttpStatusCode == 401)
                    {
                        // A 401 runs the session-expiration command instead of showing an alert.
                        HandleExpiration.Execute(null);
                        result = true;
                    }
                    //Fehler: Item nicht vorhanden, übergeordneter Node nicht vorhanden
                    else if (badRequestException.HttpStatusCode == 404)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                            UserDialogs.Instance.Alert(Texts.RemoteErrorItemNotExistsTextMessage,
                                Texts.RemoteErrorItemNotExistsTextTitle, Texts.ButtonTextOK));
                        result = true;
                    }
                    else if (badRequestException.HttpStatusCode == 412)
                    {
                        // Only the two preconditions "-10103" and "-10104" are handled, and both
                        // send the user back to the login page once they confirm; a 412 with any
                        // other code returns false.
                        if (badRequestException.ErrorCode == "-10103")
                        {
                            UserDialogs.Instance.Alert(new AlertConfig
                            {
                                Title = Texts.RemoteErrorPreconfigurationNeccessaryTextTitle,
                                Message = Texts.RemoteErrorEulaPreconfigurationNeccessaryTextMessage,
                                OkText = Texts.ButtonTextOK,
                                OnOk = () => App.OpenLoginPageCommand.Execute(false)
                            });
                            result = true;
                        }
                        else if (badRequestException.ErrorCode == "-10104")
                        {
                            UserDialogs.Instance.Alert(new AlertConfig
                            {
                                Title = Texts.RemoteErrorPreconfigurationNeccessaryTextTitle,
                                Message = Texts.RemoteErrorPasswordPreconfigurationNeccessaryTextMessage,
                                OkText = Texts.ButtonTextOK,
                                OnOk = () => App.OpenLoginPageCommand.Execute(false)
                            });
                            result = true;
                        }
                    }
                }
                else if (ex.GetType() == typeof(UnauthorizedException))
                {
                    HandleExpiration.Execute(null);
                    result = true;
                }
                else if (ex.InnerException != null && ex.InnerException.GetType() == typeof(WebException))
                {
                    App.OpenLoginPageCommand.Execute(false);
                    MessagingCenter.Send<IRemoteService, bool>(this, "connection_state_changed", false);
                    result = true;
                }
                else if (ex.InnerException != null && ex.InnerException.GetType() == typeof(NullReferenceException))
                {
                    result = true;
                }
                else if (ex.InnerException != null && CrossConnectivity.Current.IsConnected == false)
                {
                    result = true;
                }
                return result;
            }




            private bool HandleCopyMoveException(Exception ex)
            {
                // The general handling runs first; if it already dealt with the error (for example
                // a 404 alert or a 401 expiration), none of the copy and move alerts below are
                // shown.
                var checkedExceptionResult = HandleGeneralExceptions(ex);

                var badRequestException = ex as BadRequestException;
                if (badRequestException == null)
                {
                    badRequestException = ex.InnerException as BadRequestException;
                }

                if (!checkedExceptionResult && badRequestException != null)
                {
                    // The encrypted-room codes come with status 400, which HandleConflictException
                    // would take as a conflict, so they skip it.
                    if (badRequestException.ErrorCode != "-40001" && badRequestException.ErrorCode != "-40002" && HandleConflictException(badRequestException))
                    {
                        checkedExceptionResult = true;
                    }
                    else if (badRequestException.HttpStatusCode == 400)
                    {
                        // ErrorCode: -40001: Cannot copy from protectedroom
                        if (badRequestException.ErrorCode == "-40001")
                        {
                            Device.BeginInvokeOnMainThread(
                                () =>
                                    UserDialogs.Instance.Alert(Texts.RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextMessage,
                                        Texts.RemoteErrorCanNotCopyFromEncryptedRoomBecauseOfEncryptionTextTitle, Texts.ButtonTextOK));
                            checkedExceptionResult = true;
                        }

                        // ErrorCode: -40002: Cannot copy to protected room
                        if (badRequestException.ErrorCode == "-40002")
                        {
                            Device.BeginInvokeOnMainThread(
                                () =>
                                    UserDialogs.Instance.Alert(Texts.RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextMessage,
                                        Texts.RemoteErrorCanNotCopyToEncryptedRoomBecauseOfEncryptionTextTitle, Texts.ButtonTextOK));
                            checkedExceptionResult = true;
                        }
                    }
                    else if(badRequestException.HttpStatusCode == 507)
                    {
                        Device.BeginInvokeOnMainThread(
                        () =>
                                UserDialogs.Instance.Alert(Texts.RemoteErrorNoFreeStorageTextMessage,
                                    Texts.RemoteErrorNoFreeStorageTextTitle, Texts.ButtonTextOK));
                        checkedExceptionResult = true;
                    }                    
                    else if (badRequestException.HttpStatusCode == 403)
                    {
                        Device.BeginInvokeOnMainThread(
                        () =>
                                UserDialogs.Instance.Alert(Texts.RemoteErrorNoFreeStorageTextMessage,
                                    Texts.RemoteErrorNoFreeStorageTextTitle, Texts.ButtonTextOK));
                        checkedExceptionResult = true;
                    }
                }
                // A BadRequestException with any other status, or an exception that is not a
                // BadRequestException, returns the general handler's result.
                return checkedExceptionResult;
            }

            /// <summary>
            /// Shows the copy-conflict alert and returns true for 409 and for every 400; any other
            /// status returns false with no alert.
            /// </summary>
            private bool HandleConflictException(BadRequestException badRequestException)
            {
                // 409 = Conflict
                // The backend mostly still sends the status code 400 for a conflict, so 400 is treated as a conflict too.
                if (badRequestException.HttpStatusCode == 409 || badRequestException.HttpStatusCode == 400)
                    {
                    Device.BeginInvokeOnMainThread(
                        () =>
                            UserDialogs.Instance.Alert(Texts.RemoteErrorCopyConflictTextMessage,
                                Texts.RemoteErrorCopyConflictTextTitle, Texts.ButtonTextOK));
                    return true;
                }
                return false;
            }

        }
    }
