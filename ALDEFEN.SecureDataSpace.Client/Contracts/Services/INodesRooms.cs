using System.Collections.Generic;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface defines methods for managing rooms and their permissions.
    /// </summary>
    public interface INodesRooms
    {
        /// <summary>
        /// Creates a room with the given administrators.
        /// </summary>
        Task<RoomData> CreateRoom(string authenticationToken, string roomName, IEnumerable<int> adminIds, int? parentId = default(int?));

        /// <summary>
        /// Returns information about a room.
        /// </summary>
        Task<RoomData> GetRoom(string authenticationToken, int roomId);

        /// <summary>
        /// Renames a room.
        /// </summary>
        Task<RoomData> RenameRoom(string authenticationToken, int roomId, string roomName);

        /// <summary>
        /// Deletes a room.
        /// </summary>
        Task DeleteRoom(string authenticationToken, int roomId);

        /// <summary>
        /// Copies a file, folder or room into a room.
        /// </summary>
        Task<Node> CopyToRoom(string authenticationToken, int roomId, NodeId fileOrFolderOrRoom);

        /// <summary>
        /// Returns the nodes stored within a room.
        /// </summary>
        Task<BaseList<Node>> GetNodesInRoom(string authenticationToken, int roomId, int? depthLevel = default(int?), string filter = default(string), Range range = default(Range));

        /// <summary>
        /// Moves a file, folder or room into a room.
        /// </summary>
        Task<Node> MoveToRoom(string authenticationToken, int roomId, NodeId fileOrFolderOrRoom);

        /// <summary>
        /// Switches the encryption of a room.
        /// </summary>
        Task<RoomData> EncryptRoom(string authenticationToken, int roomId, bool isEncrypted, bool? useDataSpaceRescueKey = default(bool?), UserKeyPairContainer dataRoomRescueKey = default(UserKeyPairContainer));

        /// <summary>
        /// Returns the permissions of the groups in a room.
        /// </summary>
        Task<BaseList<RoomGroup>> GetGroupsPermissions(string authenticationToken, int roomId, string filter = default(string), Range range = default(Range));

        /// <summary>
        /// Sets the permissions of a number of groups in a room.
        /// </summary>
        Task SetGroupsPermissions(string authenticationToken, int roomId, IEnumerable<RoomGroupsAddBatchRequestItem> groupsPermissions);

        /// <summary>
        /// Adds permissions for a number of groups in a room.
        /// </summary>
        Task AddGroupsPermissions(string authenticationToken, int roomId, IEnumerable<RoomGroupsAddBatchRequestItem> groupsPermissions);

        /// <summary>
        /// Revokes the permissions of a number of groups in a room.
        /// </summary>
        Task RevokeGroupsPermissions(string authenticationToken, int roomId, IEnumerable<int> groupIds);

        /// <summary>
        /// Returns the permissions of a group in a room.
        /// </summary>
        Task<RoomPermissions> GetGroupPermissions(string authenticationToken, int roomId, int groupId);

        /// <summary>
        /// Revokes the permissions of a group in a room.
        /// </summary>
        Task RevokeGroupPermissions(string authenticationToken, int roomId, int groupId);

        /// <summary>
        /// Adds permissions for a group in a room.
        /// </summary>
        Task<RoomPermissions> AddGroupPermissions(string authenticationToken, int roomId, int groupId, RoomPermissions roomPermissions, bool? propagate = default(bool?));

        /// <summary>
        /// Returns the rescue key of a data room.
        /// </summary>
        Task<UserKeyPairContainer> GetDataRoomRescueKey(string authenticationToken, int roomId);

        /// <summary>
        /// Sets the permissions of a number of users in a room.
        /// </summary>
        Task SetUsersPermissions(string authenticationToken, int roomId, IEnumerable<RoomUsersAddBatchRequestItem> usersPermissions);

        /// <summary>
        /// Revokes the permissions of a number of users in a room.
        /// </summary>
        Task RevokeUsersPermissions(string authenticationToken, int roomId, IEnumerable<int> userIds);

        /// <summary>
        /// Returns the permissions of the users in a room.
        /// </summary>
        Task<BaseList<RoomUser>> GetUsersPermissions(string authenticationToken, int roomId, string filter = default(string), Range range = default(Range));

        /// <summary>
        /// Adds permissions for a number of users in a room.
        /// </summary>
        Task AddUsersPermissions(string authenticationToken, int roomId, IEnumerable<RoomUsersAddBatchRequestItem> usersPermissions);

        /// <summary>
        /// Returns the permissions of a user in a room.
        /// </summary>
        Task<RoomPermissions> GetUserPermissions(string authenticationToken, int roomId, int userId);

        /// <summary>
        /// Adds permissions for a user in a room.
        /// </summary>
        Task<RoomPermissions> AddUserPermissions(string authenticationToken, int roomId, int userId, RoomPermissions roomPermissions, bool? propagate = default(bool?));

        /// <summary>
        /// Revokes the permissions of a user in a room.
        /// </summary>
        Task RevokeUserPermissions(string authenticationToken, int roomId, int userId);

        /// <summary>
        /// Creates a room.
        /// </summary>
        Task<RoomData> CreateRoom(string authenticationToken, string roomName, int? parentId = default(int?));

        /// <summary>
        /// Same parameters as CreateRoom(string, string, int?) but in a different order. A call
        /// like CreateRoom(token, null, "name") binds here, because "name" cannot convert to int?.
        /// </summary>
        [System.Obsolete("CreateRoom(string, int?, string) is deprecated, please use CreateRoom(string, string, [Optional] int?) instead.")]
        Task<RoomData> CreateRoom(string authenticationToken, int? parentId, string roomName);

        /// <summary>
        /// Admin-list variant with parentId placed before roomName. Use the overload that takes
        /// roomName first.
        /// </summary>
        [System.Obsolete("CreateRoom(string, int?, string, IEnumerable<int>) is deprecated, please use CreateRoom(string, string, IEnumerable<int>, [Optional] int?) instead.")]
        Task<RoomData> CreateRoom(string authenticationToken, int? parentId, string roomName, IEnumerable<int> adminIds);
    }
}
