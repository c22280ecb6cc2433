/*
 * Handles node operations on the remote service: listing children, creating folders or rooms,
 * renaming and deleting. Each call gets a token from GetTokenAsync and builds a new client object
 * on HostUri. The create, rename and delete methods send "Update_Timer" through MessagingCenter
 * before the server call and send "refresh_node_list" only after it returns without throwing.
 * Those three methods catch failures instead of rethrowing them. HandleGeneralExceptions gets the
 * first chance at each failure, then method-specific cases show alerts, and anything left goes to
 * HandleUnknownException.
 */
namespace ALDEFEN.Mobile.Clients.SDS
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Acr.UserDialogs;

    using Plugin.Connectivity;

    using ALDEFEN.SecureDataSpace.Client.Models;
    using ALDEFEN.SecureDataSpace.Client.Services;
    using ALDEFEN.SecureDataSpace.Client.Exceptions;

    using ALDEFEN.Mobile;

    public partial class DefaultRemoteService : IRemoteService
    {
        /// <summary>
        /// Passes nodeId as parentId and depth as depthLevel, with no sort. A null response becomes
        /// an empty list, so callers can enumerate the result without a null check. Nothing is
        /// caught here, so server or token exceptions reach the caller.
        /// </summary>
        public async Task<IEnumerable<SecureDataSpace.Client.Models.Node>> GetNodesAsync(int nodeId = 0, int depth = 0, string filter = null)
        {
            var token = await this.GetTokenAsync().ConfigureAwait(false);
            var service = new Nodes(this.HostUri);
            var list = await service.GetNodes(token, depthLevel: depth, parentId: nodeId, filter: filter, sort: null).ConfigureAwait(false);

            return list != null ? list.Items : new List<SecureDataSpace.Client.Models.Node>();
        }

        public async Task<bool> CreateFolderOrRoomAysnc(string name, Nullable<int> parentId, bool isSubRoom)
        {
            // A null, empty or whitespace-only name is rejected with an alert before any token or
            // network call, and the method returns false.
            if (string.IsNullOrWhiteSpace(name))
            {
                UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorNameEmptyTextMessage, Branding.Texts.RemoteErrorNameEmptyTextTitle, Branding.Texts.ButtonTextOK);
                return false;
            }

            // A folder is created only when there is a parent and isSubRoom is false. For example,
            // parentId 5 with isSubRoom false creates a folder under 5. ParentId 5 with isSubRoom
            // true creates a room under 5. A null parentId always creates a room with a null
            // parent, whatever isSubRoom says.
            var createFolder = parentId.HasValue && !isSubRoom;

            try
            {
                // Sent before the request, so subscribers receive it even when creation later
                // fails.
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                if (createFolder)
                {
                    var folders = new NodesFolders(this.HostUri);
                    var token = await this.GetTokenAsync().ConfigureAwait(false);
                    await folders.CreateFolder(token, parentId: parentId.Value, folderName: name).ConfigureAwait(false);
                }
                else
                {
                    var rooms = new NodesRooms(this.HostUri);
                    var token = await this.GetTokenAsync().ConfigureAwait(false);
                    await rooms.CreateRoom(token, name, parentId).ConfigureAwait(false);
                }

                // Reached only if the create call did not throw, so the list refresh is skipped on
                // failure.
                MessagingCenter.Send<IRemoteService>(this, "refresh_node_list");

                return true;
            }
            catch (Exception ex)
            {
                // Set by whichever specific branch below matches. HandleUnknownException runs only
                // when the flag stays false.
                var exceptionHandled = false;

                if (!this.HandleGeneralExceptions(ex))
                {
                    if (ex is BadRequestException && this.HandleConflictException(ex as BadRequestException))
                    {
                        exceptionHandled = true;
                    }
                    else if (ex is InvalidNameException)
                    {
                        UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidNameTextMessage, Branding.Texts.RemoteErrorInvalidNameTextTitle, Branding.Texts.ButtonTextOK);
                        exceptionHandled = true;
                    }
                    else if (ex is BadRequestException && (ex as BadRequestException).HttpStatusCode == 403)
                    {
                        if (createFolder)
                        {
                            // The awaits above use ConfigureAwait(false), so this catch may run on
                            // a pool thread. The alert is therefore posted to the main thread,
                            // with text chosen by the same folder-or-room decision made before the
                            // request.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorNoPermissionToCreateFolderMessage, Branding.Texts.RemoteErrorNoPermissionToCreateFolderTitle, Branding.Texts.ButtonTextOK);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorNoPermissionToCreateRoomMessage, Branding.Texts.RemoteErrorNoPermissionToCreateRoomTitle, Branding.Texts.ButtonTextOK);
                            });
                        }

                        exceptionHandled = true;
                    }
                }

                if (!exceptionHandled)
                {
                    this.HandleUnknownException(ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Sends node.Name to the server as the new name. The branch is chosen by exact runtime
        /// type, not by inheritance. DataRoomItem and SubRoomItem go to the room endpoint and
        /// FolderItem to the folder endpoint. Any other type, including a subclass of those three,
        /// is treated as a file. Returns true only after the rename call succeeds.
        /// </summary>
        public async Task<bool> RenameNodeAsync(ALDEFEN.Mobile.Item node)
        {
            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                if (node.GetType() == typeof(ALDEFEN.Mobile.DataRoomItem) || node.GetType() == typeof(ALDEFEN.Mobile.Models.SubRoomItem))
                {
                    var rooms = new NodesRooms(this.HostUri);
                    await rooms.RenameRoom(await this.GetTokenAsync(), roomId: node.Id, roomName: node.Name).ConfigureAwait(false);
                }
                else if (node.GetType() == typeof(ALDEFEN.Mobile.FolderItem))
                {
                    var folders = new NodesFolders(this.HostUri);
                    await folders.RenameFolder(await this.GetTokenAsync(), folderId: node.Id, folderName: node.Name).ConfigureAwait(false);
                }
                else
                {
                    var files = new NodesFiles(this.HostUri);
                    await files.RenameFile(await this.GetTokenAsync(), fileId: node.Id, fileName: node.Name).ConfigureAwait(false);
                }

                MessagingCenter.Send<IRemoteService>(this, "refresh_node_list");

                return true;
            }
            catch (Exception ex)
            {
                if (!this.HandleGeneralExceptions(ex))
                {
                    if (ex is BadRequestException && this.HandleConflictException(ex as BadRequestException))
                    {
                        // Returning here gives the same false result as falling through to the
                        // final return after the other branches.
                        return false;
                    }
                    else if (ex is InvalidNameException)
                    {
                        UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidNameTextMessage, Branding.Texts.RemoteErrorInvalidNameTextTitle, Branding.Texts.ButtonTextOK);
                    }
                    else
                    {
                        this.HandleUnknownException(ex);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Dispatches by exact runtime type in the same way as RenameNodeAsync. Returns no result,
        /// so the caller can observe success only through the "refresh_node_list" message or the
        /// absence of an error dialog.
        /// </summary>
        public async Task DeleteNodeAsync(ALDEFEN.Mobile.Item node)
        {
            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                if (node.GetType() == typeof(ALDEFEN.Mobile.DataRoomItem) || node.GetType() == typeof(ALDEFEN.Mobile.Models.SubRoomItem))
                {
                    var rooms = new NodesRooms(this.HostUri);
                    await rooms.DeleteRoom(await this.GetTokenAsync(), roomId: node.Id).ConfigureAwait(false);
                }
                else if (node.GetType() == typeof(ALDEFEN.Mobile.FolderItem))
                {
                    var folders = new NodesFolders(this.HostUri);
                    await folders.DeleteFolder(await this.GetTokenAsync(), folderId: node.Id).ConfigureAwait(false);
                }
                else
                {
                    var files = new NodesFiles(this.HostUri);
                    await files.DeleteFile(await this.GetTokenAsync(), fileId: node.Id).ConfigureAwait(false);
                }

                MessagingCenter.Send<IRemoteService>(this, "refresh_node_list");
            }
            catch (Exception ex)
            {
                // Deletion has no conflict or invalid-name handling. Anything
                // HandleGeneralExceptions does not take goes straight to HandleUnknownException.
                if (!this.HandleGeneralExceptions(ex))
                {
                    this.HandleUnknownException(ex);
                }
            }
        }
    }
}
