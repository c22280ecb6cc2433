/*
 * Wraps remote Secure Data Space calls for reading a room's user permissions and a file's missing
 * keys, changing file properties, and copying or moving nodes. Each method sends "Update_Timer"
 * through MessagingCenter first. It then builds a client object from HostUri, gets a token from
 * GetTokenAsync and awaits the server call. Calls that change data send "refresh_node_list" once
 * they succeed. Exceptions are caught and never rethrown: they go to the shared handlers and then
 * to an alert or HandleUnknownException, and the method returns null, false or a completed task.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;
using Xamarin.Forms;
using Exception = System.Exception;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class DefaultRemoteService : IRemoteService
    {
        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IRemoteService reference. The two trailing arguments to GetUsersPermissions are passed
        /// as null.
        /// </summary>
        async Task<BaseList<RoomUser>> IRemoteService.GetUserRoomPermissions(int roomId)
        {
            try
            {
                // The message goes out before the token fetch and the network call, so it is sent
                // even when the call then fails.
                MessagingCenter.Send((IRemoteService) (this), "Update_Timer");
                var permissionsOperation = new NodesRooms(HostUri);
                var validToken = await GetTokenAsync();
                return await permissionsOperation.GetUsersPermissions(validToken, roomId, null, null).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // The room-permissions alert is shown only when HandleGeneralExceptions returns
                // false.
                if(!HandleGeneralExceptions(exception))
                {
                    UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorCantGetPermissionsForRoomMessage, Branding.Texts.RemoteErrorCantGetPermissionsForRoomTitle, Branding.Texts.ButtonTextOK);
                }
            }

            // This is reached only after a caught exception, so callers must treat null as
            // failure.
            return null;
        }

        public async Task<MissingKeysResponse> GetMissingFileKeys(int fileId)
        {
            try
            {
                MessagingCenter.Send((IRemoteService) (this), "Update_Timer");
                var nodes = new Nodes(HostUri);
                var validToken = await GetTokenAsync();
                // fileId goes in the third position, and every other filter argument is null.
                return await nodes.GetMissingFileKeys(validToken, null, fileId, null, null).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                if (!HandleGeneralExceptions(exception))
                {
                    UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorCantGetPermissionsForRoomMessage, Branding.Texts.RemoteErrorCantGetPermissionsForRoomTitle, Branding.Texts.ButtonTextOK);
                }
            }

            return null;
        }

        /// <summary>
        /// Inputs are checked before any timer message or network work. The result is false both
        /// for rejected input and for a server failure.
        /// </summary>
        async Task<bool> IRemoteService.UpdateFileProperties(int id, System.DateTime? expirationDate, string name, Classification? classification, string comment)
        {
            // A non-positive id is reported through HandleUnknownException as an
            // ArgumentOutOfRangeException and stops here.
            if (id <= 0)
            {
                HandleUnknownException(new ArgumentOutOfRangeException("id"));
                return false;
            }
            // If all four fields are null there is nothing to change, so it returns false with no
            // alert and no request.
            if (expirationDate == null && name == null && classification == null && comment == null)
                return false;
            try
            {
                MessagingCenter.Send((IRemoteService)(this), "Update_Timer");
                var setOperation = new NodesFiles(HostUri);
                var validToken = await GetTokenAsync();
                await setOperation.SetFile(validToken, id, ToExpiration(expirationDate), name, classification, comment).ConfigureAwait(false);
                // The list refresh is sent only after SetFile completes without throwing.
                MessagingCenter.Send((IRemoteService)this, "refresh_node_list");
                return true;
            }
            catch (Exception exception)
            {
                if (!HandleGeneralExceptions(exception))
                {
                    // handled starts from HandleNodeExistsException's result, and the error-code
                    // checks below can then set it.
                    var handled = HandleNodeExistsException(exception);
                    // The BadRequestException may be thrown directly or wrapped one level deep as
                    // the InnerException. Deeper nesting is not searched.
                    var badRequestException = (exception as BadRequestException) ?? exception.InnerException as BadRequestException;
                    // The error codes are matched as exact strings and only when the status is
                    // 400. For example, a 400 with code "-80007" shows the name-length alert.
                    if (badRequestException != null && badRequestException.HttpStatusCode == 400)
                    {
                        // Each known server error code gets its own alert. Setting handled
                        // marks the error as reported, so the generic handler below is skipped.
                        if (badRequestException.ErrorCode == "-40755")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidNameTextMessage, Branding.Texts.RemoteErrorInvalidNameTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-40756")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidClassificationTextMessage, Branding.Texts.RemoteErrorInvalidClassificationTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-80006")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidExpirationDateTextMessage, Branding.Texts.RemoteErrorInvalidExpirationDateTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-80007")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorMaxNameLengthTextMessage, Branding.Texts.RemoteErrorMaxNameLengthTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                    }
                    // Any exception left unhandled by every check above goes to
                    // HandleUnknownException. Every caught path then reaches the final return
                    // false.
                    if (!handled)
                    {
                        HandleUnknownException(exception);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The destination type is matched case-sensitively against "room" and "folder". Any other
        /// type sends only the timer message and returns. A null Type throws inside the try and
        /// ends up in the catch.
        /// </summary>
        public async Task CopyNode(Item itemToBeCopied, Item copyToItem)
        {
            try
            {
                MessagingCenter.Send((IRemoteService) (this), "Update_Timer");
                if (copyToItem.Type.Equals("room"))
                {
                    var copyOperation = new NodesRooms(HostUri);
                    var validToken = await GetTokenAsync();
                    // The room and folder branches take the same call: the server copies into a
                    // room or a folder alike.
                    await copyOperation.CopyToRoom(validToken, copyToItem.Id, new SecureDataSpace.Client.Models.NodeId { Id = itemToBeCopied.Id, Type = itemToBeCopied.Type });
                    // The refresh is sent only after the copy call returns without an exception.
                    MessagingCenter.Send((IRemoteService) (this), "refresh_node_list");
                }
                else if (copyToItem.Type.Equals("folder"))
                {
                    var copyOperation = new NodesRooms(HostUri);
                    var validToken = await GetTokenAsync();
                    await copyOperation.CopyToRoom(validToken, copyToItem.Id, new SecureDataSpace.Client.Models.NodeId { Id = itemToBeCopied.Id, Type = itemToBeCopied.Type });
                    MessagingCenter.Send((IRemoteService) (this), "refresh_node_list");
                }
            }
            catch (Exception exception)
            {
                // HandleCopyMoveException gets the first chance at the error. Because nothing is
                // rethrown, the returned task completes normally even when the copy failed.
                var handled = HandleCopyMoveException(exception);
                if (!handled)
                {
                    HandleUnknownException(exception);
                }
            }
        }

        /// <summary>
        /// The parameter named itemToBeCopied is the node being moved, and copyToItem is the
        /// destination. Branching and error handling match CopyNode, but MoveToRoom is called
        /// instead.
        /// </summary>
        public async Task MoveNode(Item itemToBeCopied, Item copyToItem)
        {
            try
            {
                MessagingCenter.Send((IRemoteService) (this), "Update_Timer");
                if (copyToItem.Type.Equals("room"))
                {
                    var moveOperation = new NodesRooms(HostUri);
                    var validToken = await GetTokenAsync();
                    // The NodeId is built from the moved item's Id and Type, and the destination
                    // is passed only by its Id.
                    await moveOperation.MoveToRoom(validToken, copyToItem.Id, new SecureDataSpace.Client.Models.NodeId { Id = itemToBeCopied.Id, Type = itemToBeCopied.Type });
                    MessagingCenter.Send((IRemoteService) (this), "refresh_node_list");
                }
                else if (copyToItem.Type.Equals("folder"))
                {
                    var moveOperation = new NodesRooms(HostUri);
                    var validToken = await GetTokenAsync();
                    await moveOperation.MoveToRoom(validToken, copyToItem.Id, new SecureDataSpace.Client.Models.NodeId { Id = itemToBeCopied.Id, Type = itemToBeCopied.Type });
                    MessagingCenter.Send((IRemoteService) (this), "refresh_node_list");
                }
            }
            catch (Exception exception)
            {
                // Same error path as CopyNode, so the caller cannot tell a failed move from a
                // successful one.
                var handled = HandleCopyMoveException(exception);
                if (!handled)
                {
                    HandleUnknownException(exception);
                }
            }
        }
    }
}
