/*
 * Wraps the room endpoints of the REST API. Each public method checks the token, and names or
 * ranges through ValidationHelper where given. It then fills an ApiRequestUri template with the
 * ids, appends query parameters through Query, and passes the call to the HttpClientEx and HostUri
 * that BaseService provides. The methods are not async, so a bad token or argument throws at the
 * call itself, before any Task exists. Results are the server's JSON deserialized, and server
 * errors arrive as a faulted Task carrying a BadRequestException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Helpers;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    /// <summary>
    ///     Node API's in Rooms: CRUD, copy and move into a room, encryption and permissions.
    /// </summary>
    public class NodesRooms : BaseService, INodesRooms
    {
        /// <summary>
        /// Every constructor ends in a base one, with CancellationToken.None and no proxy as the
        /// defaults. A string host goes to the base's string overload, which does its parsing.
        /// </summary>
        public NodesRooms(string hostUri) : this(hostUri, CancellationToken.None) { }

        public NodesRooms(string hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public NodesRooms(string hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy) { }

        public NodesRooms(string hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        public NodesRooms(Uri hostUri) : this(hostUri, CancellationToken.None) { }

        public NodesRooms(Uri hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public NodesRooms(Uri hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy) { }

        public NodesRooms(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        /// <summary>
        /// The three overloads below differ only in argument order and admin ids. All of them land
        /// in the four-argument one, passing null admin ids where none are given.
        /// </summary>
        public Task<RoomData> CreateRoom(string authenticationToken, string roomName, int? parentId = default(int?))
        {
            return CreateRoom(authenticationToken, roomName, null, parentId);
        }

        public Task<RoomData> CreateRoom(string authenticationToken, int? parentId, string roomName)
        {
            return CreateRoom(authenticationToken, roomName, null, parentId);
        }

        public Task<RoomData> CreateRoom(string authenticationToken, int? parentId, string roomName, IEnumerable<int> adminIds)
        {
            return CreateRoom(authenticationToken, roomName, adminIds, parentId);
        }

        /// <summary>
        /// The parent id travels in the request body with the name and admin ids; the path is
        /// always the fixed CreateRoom one.
        /// </summary>
        public Task<RoomData> CreateRoom(string authenticationToken, string roomName, IEnumerable<int> adminIds, int? parentId = default(int?))
        {
            CheckToken(authenticationToken);
            ValidationHelper.ValidateRoomFolderFileName(roomName);
            var request = new CreateRoomRequest { ParentId = parentId, Name = roomName, AdminIds = adminIds };
            return HttpClientEx.PostAsJsonAsync<RoomData, CreateRoomRequest>(HostUri, ApiRequestUri.NodesRooms.CreateRoom, authenticationToken, request);
        }

        /// <summary>
        /// Rooms are read and deleted through the generic node templates, with the room id filling
        /// {0}.
        /// </summary>
        public Task<RoomData> GetRoom(string authenticationToken, int roomId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.ReadAsAsync<RoomData>(HostUri, string.Format(ApiRequestUri.Nodes.GetNode, roomId), authenticationToken);
        }

        /// <summary>
        /// PUT with only the new name in the body; the response body is read back as RoomData.
        /// </summary>
        public Task<RoomData> RenameRoom(string authenticationToken, int roomId, string roomName)
        {
            CheckToken(authenticationToken);
            ValidationHelper.ValidateRoomFolderFileName(roomName);
            return HttpClientEx.PutAsJsonAsync<RoomData, UpdateRoomRequest>(HostUri, Path(ApiRequestUri.NodesRooms.RenameRoom, roomId), authenticationToken, new UpdateRoomRequest { Name = roomName });
        }

        /// <summary>
        /// The Task completes when the server answers with success and fails with
        /// BadRequestException otherwise.
        /// </summary>
        public Task DeleteRoom(string authenticationToken, int roomId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.DeleteAsync(HostUri, string.Format(ApiRequestUri.Nodes.DeleteNode, roomId), authenticationToken);
        }

        public Task<Node> CopyToRoom(string authenticationToken, int roomId, NodeId fileOrFolderOrRoom)
        {
            return SendChildren(authenticationToken, ApiRequestUri.NodesRooms.CopyToRoom, roomId, "copy", fileOrFolderOrRoom);
        }

        public Task<Node> MoveToRoom(string authenticationToken, int roomId, NodeId fileOrFolderOrRoom)
        {
            return SendChildren(authenticationToken, ApiRequestUri.NodesRooms.MoveToRoom, roomId, "move", fileOrFolderOrRoom);
        }

        /// <summary>
        /// Copy and move share one request shape: the word copy or move plus an array holding the
        /// one node. The token is checked before the node, so a missing token is reported first.
        /// </summary>
        private Task<Node> SendChildren(string authenticationToken, string template, int roomId, string action, NodeId node)
        {
            CheckToken(authenticationToken);
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            var request = new RoomChildrenRequest { Action = action, Items = new[] { node } };
            return HttpClientEx.PostAsJsonAsync<Node, RoomChildrenRequest>(HostUri, Path(template, roomId), authenticationToken, request);
        }

        /// <summary>
        /// Example: roomId 5, depthLevel 2, filter a b, and a range with Offset 10 and Limit 20
        /// give the template filled with 5 followed by
        /// ?depth_level=2&amp;filter=a%20b&amp;offset=10&amp;limit=20. When all of them are null,
        /// no query is added.
        /// </summary>
        public Task<BaseList<Node>> GetNodesInRoom(string authenticationToken, int roomId, int? depthLevel = default(int?), string filter = default(string), Range range = default(Range))
        {
            CheckToken(authenticationToken);
            ValidationHelper.ValidateRange(range);
            var uri = Query(Path(ApiRequestUri.NodesRooms.GetNodesInRoom, roomId), filter, range, "depth_level", depthLevel);
            return HttpClientEx.ReadAsAsync<BaseList<Node>>(HostUri, uri, authenticationToken);
        }

        /// <summary>
        /// isEncrypted and the optional rescue-key settings all go in the POST body; nulls are
        /// passed on as they are.
        /// </summary>
        public Task<RoomData> EncryptRoom(string authenticationToken, int roomId, bool isEncrypted, bool? useDataSpaceRescueKey = default(bool?), UserKeyPairContainer dataRoomRescueKey = default(UserKeyPairContainer))
        {
            CheckToken(authenticationToken);
            var request = new EncryptRoomRequest { IsEncrypted = isEncrypted, UseDataSpaceRescueKey = useDataSpaceRescueKey, DataRoomRescueKey = dataRoomRescueKey };
            return HttpClientEx.PostAsJsonAsync<RoomData, EncryptRoomRequest>(HostUri, Path(ApiRequestUri.NodesRooms.EncryptRoom, roomId), authenticationToken, request);
        }

        /// <summary>
        /// Follows the same query rules as GetNodesInRoom, without the depth parameter.
        /// </summary>
        public Task<BaseList<RoomGroup>> GetGroupsPermissions(string authenticationToken, int roomId, string filter = default(string), Range range = default(Range))
        {
            CheckToken(authenticationToken);
            ValidationHelper.ValidateRange(range);
            return HttpClientEx.ReadAsAsync<BaseList<RoomGroup>>(HostUri, Query(Path(ApiRequestUri.NodesRooms.GetGroupsPermissions, roomId), filter, range), authenticationToken);
        }

        /// <summary>
        /// Set, Add and Revoke for groups map to PUT, POST and DELETE. Each sends a batch body
        /// wrapping the given items or ids, and the lists are passed on unchecked.
        /// </summary>
        public Task SetGroupsPermissions(string authenticationToken, int roomId, IEnumerable<RoomGroupsAddBatchRequestItem> groupsPermissions)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.PutAsJsonAsync(HostUri, Path(ApiRequestUri.NodesRooms.SetGroupsPermissions, roomId), authenticationToken, new RoomGroupsAddBatchRequest { Items = groupsPermissions });
        }

        public Task AddGroupsPermissions(string authenticationToken, int roomId, IEnumerable<RoomGroupsAddBatchRequestItem> groupsPermissions)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.PostAsJsonAsync(HostUri, Path(ApiRequestUri.NodesRooms.AddGroupsPermissions, roomId), authenticationToken, new RoomGroupsAddBatchRequest { Items = groupsPermissions });
        }

        public Task RevokeGroupsPermissions(string authenticationToken, int roomId, IEnumerable<int> groupIds)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.DeleteAsync(HostUri, Path(ApiRequestUri.NodesRooms.RevokeGroupsPermissions, roomId), authenticationToken, new RoomGroupsDeleteBatchRequest { Ids = groupIds });
        }

        public Task<RoomPermissions> GetGroupPermissions(string authenticationToken, int roomId, int groupId)
        {
            CheckToken(authenticationToken);
            // With two ids the template's {0} takes the room id and {1} the group id.
            return HttpClientEx.ReadAsAsync<RoomPermissions>(HostUri, Path(ApiRequestUri.NodesRooms.GetGroupPermissions, roomId, groupId), authenticationToken);
        }

        public Task RevokeGroupPermissions(string authenticationToken, int roomId, int groupId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.DeleteAsync(HostUri, Path(ApiRequestUri.NodesRooms.RevokeGroupPermissions, roomId, groupId), authenticationToken);
        }

        /// <summary>
        /// propagate is lowercased into the query: true gives ?propagate=true even though
        /// bool.ToString yields True, and null adds nothing. The permissions object serves as both
        /// the body and the response type.
        /// </summary>
        public Task<RoomPermissions> AddGroupPermissions(string authenticationToken, int roomId, int groupId, RoomPermissions roomPermissions, bool? propagate = default(bool?))
        {
            CheckToken(authenticationToken);
            var uri = Query(Path(ApiRequestUri.NodesRooms.AddGroupPermissions, roomId, groupId), null, null, "propagate", propagate);
            return HttpClientEx.PostAsJsonAsync<RoomPermissions, RoomPermissions>(HostUri, uri, authenticationToken, roomPermissions);
        }

        public Task<UserKeyPairContainer> GetDataRoomRescueKey(string authenticationToken, int roomId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.ReadAsAsync<UserKeyPairContainer>(HostUri, Path(ApiRequestUri.NodesRooms.GetDataRoomRescueKey, roomId), authenticationToken);
        }

        /// <summary>
        /// The user calls mirror the group calls: the same verbs, batch bodies and id order, with
        /// the user id in place of the group id.
        /// </summary>
        public Task SetUsersPermissions(string authenticationToken, int roomId, IEnumerable<RoomUsersAddBatchRequestItem> usersPermissions)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.PutAsJsonAsync(HostUri, Path(ApiRequestUri.NodesRooms.SetUsersPermissions, roomId), authenticationToken, new RoomUsersAddBatchRequest { Items = usersPermissions });
        }

        public Task RevokeUsersPermissions(string authenticationToken, int roomId, IEnumerable<int> userIds)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.DeleteAsync(HostUri, Path(ApiRequestUri.NodesRooms.RevokeUsersPermissions, roomId), authenticationToken, new RoomUsersDeleteBatchRequest { Ids = userIds });
        }

        public Task<BaseList<RoomUser>> GetUsersPermissions(string authenticationToken, int roomId, string filter = default(string), Range range = default(Range))
        {
            CheckToken(authenticationToken);
            ValidationHelper.ValidateRange(range);
            return HttpClientEx.ReadAsAsync<BaseList<RoomUser>>(HostUri, Query(Path(ApiRequestUri.NodesRooms.GetUsersPermissions, roomId), filter, range), authenticationToken);
        }

        public Task AddUsersPermissions(string authenticationToken, int roomId, IEnumerable<RoomUsersAddBatchRequestItem> usersPermissions)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.PostAsJsonAsync(HostUri, Path(ApiRequestUri.NodesRooms.AddUsersPermissions, roomId), authenticationToken, new RoomUsersAddBatchRequest { Items = usersPermissions });
        }

        public Task<RoomPermissions> GetUserPermissions(string authenticationToken, int roomId, int userId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.ReadAsAsync<RoomPermissions>(HostUri, Path(ApiRequestUri.NodesRooms.GetUserPermissions, roomId, userId), authenticationToken);
        }

        public Task<RoomPermissions> AddUserPermissions(string authenticationToken, int roomId, int userId, RoomPermissions roomPermissions, bool? propagate = default(bool?))
        {
            CheckToken(authenticationToken);
            var uri = Query(Path(ApiRequestUri.NodesRooms.AddUserPermissions, roomId, userId), null, null, "propagate", propagate);
            return HttpClientEx.PostAsJsonAsync<RoomPermissions, RoomPermissions>(HostUri, uri, authenticationToken, roomPermissions);
        }

        public Task RevokeUserPermissions(string authenticationToken, int roomId, int userId)
        {
            CheckToken(authenticationToken);
            return HttpClientEx.DeleteAsync(HostUri, Path(ApiRequestUri.NodesRooms.RevokeUserPermissions, roomId, userId), authenticationToken);
        }

        /// <summary>
        /// Rejects null, empty and whitespace-only tokens, reporting each one as an
        /// ArgumentNullException.
        /// </summary>
        private static void CheckToken(string authenticationToken)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
        }

        /// <summary>
        /// Fills {0}, {1} and so on in the order the ids are given, so the room id must come first.
        /// </summary>
        private static string Path(string template, params object[] ids)
        {
            return string.Format(template, ids);
        }

        /// <summary>
        /// Appends filter, offset and limit and one more named value, each only where it is given.
        /// </summary>
        private static string Query(string path, string filter, Range range, string name = null, object value = null)
        {
            var parameters = new List<string>();
            // Only this value is lowercased, which turns True into true and leaves numbers as they
            // are.
            if (value != null)
                parameters.Add(name + "=" + Uri.EscapeDataString(value.ToString().ToLowerInvariant()));
            // A filter that is only whitespace is dropped.
            if (!string.IsNullOrWhiteSpace(filter))
                parameters.Add("filter=" + Uri.EscapeDataString(filter));
            if (range?.Offset != null)
                parameters.Add("offset=" + range.Offset);
            if (range?.Limit != null)
                parameters.Add("limit=" + range.Limit);
            // Parameters are joined with &, and a ? is added only when at least one exists.
            return parameters.Any() ? path + "?" + string.Join("&", parameters) : path;
        }
    }
}
