namespace ALDEFEN.SecureDataSpace.Client.Internals
{
    /// <summary>
    /// Holds all possible API requests URIs
    /// </summary>
    static class ApiRequestUri
    {
        /// <summary>
        /// Auth API requests URIs
        /// </summary>
        internal static class Auth
        {
            /// <summary>
            /// GET: Returns a list of available authentication methods.
            /// </summary>
            internal static string AuthenticationResources { get { return "auth/resources"; } }

            /// <summary>
            /// GET: Checks whether Secure Cloud is reachable and returns a version number.
            /// </summary>
            internal static string IsServiceReachable { get { return "auth/ping"; } }

            /// <summary>
            /// PUT: Changes a user password of the given token.
            /// </summary>
            internal static string PasswordReset { get { return "auth/reset_password/{0}"; } }

            /// <summary>
            /// Logs in the user.
            /// </summary>
            internal static string Login { get { return "auth/login"; } }

            /// <summary>
            /// HEAD: Tests whether a token is valid.
            /// </summary>
            internal static string ValidateToken { get { return "auth/reset_password/{0}"; } }

            /// <summary>
            /// POST: Request a password reset mail for a given login.
            /// </summary>
            internal static string RequestPasswordReset { get { return "auth/reset_password"; } }
        }

        /// <summary>
        /// Chunk upload, completion and cancellation share one address template, so the HTTP method
        /// alone selects the operation. The {0} placeholder takes the upload id, filled with
        /// string.Format before the request is sent; a template without the id must never be sent
        /// as is.
        /// </summary>
        internal static class Uploads
        {
            /// <summary>
            /// PUT: Upload a file chunk to an existing upload.
            /// </summary>
            internal static string UploadFile { get { return "uploads/{0}"; } }

            /// <summary>
            /// POST: Complete an existing upload.
            /// </summary>
            internal static string CompleteUpload { get { return "uploads/{0}"; } }

            /// <summary>
            /// DELETE: Cancel an existing upload.
            /// </summary>
            internal static string CancelUpload { get { return "uploads/{0}"; } }
        }

        /// <summary>
        /// This is the only inbox address shown. Uploads started here are given their own upload id
        /// and are then continued through the Uploads addresses, not through NodesFiles.
        /// </summary>
        internal static class Inbox
        {
            /// <summary>
            /// Initializes a file upload to the inbox.
            /// </summary>
            internal static string InitializeUpload { get { return "cb2ginbox/files/uploads"; } }
        }

        /// <summary>
        /// A single address with no placeholder. The comment on Register names PUT, so a POST to
        /// this path is a different request as far as the service is concerned.
        /// </summary>
        internal static class RegisterOnlineCustomer
        {
            /// <summary>
            /// PUT: Register a new OnlineCustomer.
            /// </summary>
            internal static string Register { get { return "cb2goregisteronlinecustomer"; } }
        }

        /// <summary>
        /// The system event collection is reached with a plain GET. Any paging or filtering has to
        /// travel as a query string appended to this path, because the template has no
        /// placeholders.
        /// </summary>
        internal static class Syslog
        {
            /// <summary>
            /// GET: Returns a collection of system events.
            /// </summary>
            internal static string GetSystemEvents { get { return "syslog/events"; } }
        }

        /// <summary>
        /// These addresses sit under the public prefix. The comments on them promise branding and
        /// version data, so callers can use them as an unauthenticated first contact before login.
        /// </summary>
        internal static class Public
        {
            /// <summary>
            /// GET: Returns customer specific branding information such as logo and colours.
            /// </summary>
            internal static string GetBrandingInfo { get { return "public/branding/info"; } }

            /// <summary>
            /// GET: Returns the latest software version information for all supported devices.
            /// </summary>
            internal static string GetSoftwareVersionInfo { get { return "public/software/version"; } }
        }

        /// <summary>
        /// The inbox settings are read and updated through the same path, with GET and PUT
        /// respectively. Renaming one of the two properties without the other would leave the read
        /// and write paths out of step.
        /// </summary>
        internal static class InboxSettings
        {
            /// <summary>
            /// GET: Retrieve authenticated online customer's inbox settings.
            /// </summary>
            internal static string GetSettings { get { return "cb2gonlinecustomer/settings"; } }

            /// <summary>
            /// PUT: Updates the inbox settings belonging to the authenticated online customer.
            /// </summary>
            internal static string UpdateSettings { get { return "cb2gonlinecustomer/settings"; } }
        }

        /// <summary>
        /// GetNode and DeleteNode share the template "nodes/{0}", where {0} is the node id.
        /// GetNodes, SearchNodes, GetMissingFileKeys and GenerateDownloadTokenForZip have no
        /// placeholder, so an id passed to string.Format for them is silently dropped.
        /// </summary>
        internal static class Nodes
        {
            /// <summary>
            /// GET: Returns a collection of nodes.
            /// </summary>
            internal static string GetNodes { get { return "nodes"; } }

            /// <summary>
            /// POST: Query nodes with specific paramters defined in NodeSearchCriteria.
            /// </summary>
            internal static string SearchNodes { get { return "nodes/search"; } }

            /// <summary>
            /// GET: Returns all dataroom keys that the requesting user lacks, but which are assigned to files the user can acccess.
            /// </summary>
            internal static string GetMissingFileKeys { get { return "nodes/missingFileKeys"; } }

            /// <summary>
            /// GET: Returns info about the specific node.
            /// </summary>
            internal static string GetNode { get { return "nodes/{0}"; } }

            /// <summary>
            /// DELETE: Delete a node.
            /// </summary>
            internal static string DeleteNode { get { return "nodes/{0}"; } }

            /// <summary>
            /// POST: Generate a download token for a zip stream of files within the data space
            /// or the inbox.
            /// </summary>
            internal static string GenerateDownloadTokenForZip { get { return "nodes/zip"; } }
        }

        /// <summary>
        /// Three groups of file addresses each share one template: the downloads path for HEAD, GET
        /// and POST, and the uploads path for DELETE, POST and PUT. For all of them {0} is a file
        /// or upload id. SetUserFileKeys and CreateFileUpload take no id at all.
        /// </summary>
        internal static class NodesFiles
        {
            /// <summary>
            /// PUT: Update metadata info of a specific file.
            /// </summary>
            internal static string SetFile { get { return "nodes/files/{0}"; } }

            /// <summary>
            /// GET: Returns a specific dataroom key assigned to a file.
            /// </summary>
            internal static string GetDataRoomFileKey { get { return "nodes/files/{0}/data_room_file_key"; } }

            /// <summary>
            /// GET: Returns a specific dataspace key assigned to a file.
            /// </summary>
            internal static string GetDataSpaceFileKey { get { return "nodes/files/{0}/data_space_file_key"; } }

            /// <summary>
            /// HEAD: Returns HTTP header info for a download.
            /// </summary>
            internal static string GetFileHeaders { get { return "nodes/files/{0}/downloads"; } }

            /// <summary>
            /// GET: Download a file, including zip file streams.
            /// </summary>
            internal static string DownloadFile { get { return "nodes/files/{0}/downloads"; } }

            /// <summary>
            /// POST: Generate a download token for a specific file.
            /// </summary>
            internal static string GenerateDownloadToken { get { return "nodes/files/{0}/downloads"; } }

            /// <summary>
            /// GET: Returns a specific user file key assigned to a file.
            /// </summary>
            internal static string GetUserFileKey { get { return "nodes/files/{0}/user_file_key"; } }

            /// <summary>
            /// POST: Assigns many UserFileKeys to a file.
            /// </summary>
            internal static string SetUserFileKeys { get { return "nodes/files/keys"; } }

            /// <summary>
            /// POST: Creates a file upload.
            /// </summary>
            internal static string CreateFileUpload { get { return "nodes/files/uploads"; } }

            /// <summary>
            /// DELETE: Cancels an existing active upload.
            /// </summary>
            internal static string CancelFileUpload { get { return "nodes/files/uploads/{0}"; } }

            /// <summary>
            /// POST: Completes an existing active upload.
            /// </summary>
            internal static string CompleteFileUpload { get { return "nodes/files/uploads/{0}"; } }

            /// <summary>
            /// PUT: Upload data in chunks.
            /// </summary>
            internal static string UploadFile { get { return "nodes/files/uploads/{0}"; } }
        }

        /// <summary>
        /// RenameFolder takes the folder id as {0}. CreateFolder takes no id in the path, because
        /// the parent is sent in the request body as CreateFolderRequest.ParentId.
        /// </summary>
        internal static class NodesFolders
        {
            /// <summary>
            /// POST: Create a new folder.
            /// </summary>
            internal static string CreateFolder { get { return "nodes/folders"; } }

            /// <summary>
            /// PUT: Rename a folder.
            /// </summary>
            internal static string RenameFolder { get { return "nodes/folders/{0}"; } }
        }

        /// <summary>
        /// In these templates {0} is always the room id, and {1}, where present, is a group id or a
        /// user id. Many addresses repeat the same path, so the HTTP method named in each comment
        /// is what tells the operations apart. For example, children is used with POST for copy,
        /// GET for listing and POST for move, which means the copy and move requests must be told
        /// apart by their body.
        /// </summary>
        internal static class NodesRooms
        {
            /// <summary>
            /// POST: Create a new data room.
            /// </summary>
            internal static string CreateRoom { get { return "nodes/rooms"; } }

            /// <summary>
            /// PUT: Rename a data room.
            /// </summary>
            internal static string RenameRoom { get { return "nodes/rooms/{0}"; } }

            /// <summary>
            /// POST: Copy direct children nodes (files or folders without subfolder nodes) to a room.
            /// </summary>
            internal static string CopyToRoom { get { return "nodes/rooms/{0}/children"; } }

            /// <summary>
            /// GET: Returns a collection of direct children nodes.
            /// </summary>
            internal static string GetNodesInRoom { get { return "nodes/rooms/{0}/children"; } }

            /// <summary>
            /// POST: Move direct children nodes (files or folders without subfolder nodes) to a room.
            /// </summary>
            internal static string MoveToRoom { get { return "nodes/rooms/{0}/children"; } }

            /// <summary>
            /// POST: Encrypt room content.
            /// </summary>
            internal static string EncryptRoom { get { return "nodes/rooms/{0}/encrypt"; } }

            /// <summary>
            /// GET: Returns a collection of all permissions settings assigned to all user groups.
            /// </summary>
            internal static string GetGroupsPermissions { get { return "nodes/rooms/{0}/groups"; } }

            /// <summary>
            /// PUT: Sets DataRoomPermissions for multiple groups.
            /// </summary>
            internal static string SetGroupsPermissions { get { return "nodes/rooms/{0}/groups"; } }

            /// <summary>
            /// POST: Grant DataRoomPermissions for multiple groups.
            /// </summary>
            internal static string AddGroupsPermissions { get { return "nodes/rooms/{0}/groups"; } }

            /// <summary>
            /// DELETE: Revokes complete DataRoomPermissions for multiple groups.
            /// </summary>
            internal static string RevokeGroupsPermissions { get { return "nodes/rooms/{0}/groups"; } }

            /// <summary>
            /// GET: Returns all permissions settings for a specific user group.
            /// </summary>
            internal static string GetGroupPermissions { get { return "nodes/rooms/{0}/groups/{1}"; } }

            /// <summary>
            /// DELETE: Revoke all data room permissions from a specific user group.
            /// </summary>
            internal static string RevokeGroupPermissions { get { return "nodes/rooms/{0}/groups/{1}"; } }

            /// <summary>
            /// POST: Grant one or more DataRoomPermissions to a user group.
            /// </summary>
            internal static string AddGroupPermissions { get { return "nodes/rooms/{0}/groups/{1}"; } }

            /// <summary>
            /// GET: Returns the rescue key for a specific dataroom.
            /// </summary>
            internal static string GetDataRoomRescueKey { get { return "nodes/rooms/{0}/keypair"; } }

            /// <summary>
            /// PUT: Sets DataRoomPermissions for multiple users.
            /// </summary>
            internal static string SetUsersPermissions { get { return "nodes/rooms/{0}/users"; } }

            /// <summary>
            /// DELETE: Revokes all DataRoomPermissions for multiple users.
            /// </summary>
            internal static string RevokeUsersPermissions { get { return "nodes/rooms/{0}/users"; } }

            /// <summary>
            /// GET: Returns a collection of permission settings assigned to users.
            /// </summary>
            internal static string GetUsersPermissions { get { return "nodes/rooms/{0}/users"; } }

            /// <summary>
            /// POST: Grant DataRoomPermissions for multiple users.
            /// </summary>
            internal static string AddUsersPermissions { get { return "nodes/rooms/{0}/users"; } }

            /// <summary>
            /// GET: Returns all permissions assigned to a specific user.
            /// </summary>
            internal static string GetUserPermissions { get { return "nodes/rooms/{0}/users/{1}"; } }

            /// <summary>
            /// POST: Grant one or more DataRoomPermissions to a specific user.
            /// </summary>
            internal static string AddUserPermissions { get { return "nodes/rooms/{0}/users/{1}"; } }

            /// <summary>
            /// DELETE: Revokes one or more DataRoomPermissions from a specific user.
            /// </summary>
            internal static string RevokeUserPermissions { get { return "nodes/rooms/{0}/users/{1}"; } }
        }

        /// <summary>
        /// All of these paths act on the authenticated user, so none of them takes an id.
        /// GetUserAccountInfo and PutUserAccount, and likewise GetUserKeys and PutUserKeys, differ
        /// only in the HTTP method.
        /// </summary>
        internal static class User
        {
            /// <summary>
            /// GET: Returns info about the authenticated user.
            /// </summary>
            internal static string GetUserAccountInfo { get { return "user/account"; } }

            /// <summary>
            /// PUT: Update the users info.
            /// </summary>
            internal static string PutUserAccount { get { return "user/account"; } }

            /// <summary>
            /// GET: Returns info (inbox settings, status, etc.) about the authenticated customer.
            /// </summary>
            internal static string GetCustomerInfo { get { return "user/account/customer"; } }

            /// <summary>
            /// GET: Returns the active users public and encrypted privat key.
            /// </summary>
            internal static string GetUserKeys { get { return "user/account/keypair"; } }

            /// <summary>
            /// PUT: Updates the public and encrypted private key of the active user.
            /// </summary>
            internal static string PutUserKeys { get { return "user/account/keypair"; } }

            /// <summary>
            /// GET: Returns the encrypted private key for the authenticated user.
            /// </summary>
            internal static string GetAuthenticatedUserKeys { get { return "user/account/customer/keypair"; } }

            /// <summary>
            /// PUT: Changes the authenticated users password.
            /// </summary>
            internal static string PutUserPassword { get { return "user/account/password"; } }

            /// <summary>
            /// POST: Log out user.
            /// </summary>
            internal static string PostLogout { get { return "user/logout"; } }
        }

        /// <summary>
        /// The authSettings path and the settings path are each used for both read and write, with
        /// GET to read and PUT to update.
        /// </summary>
        internal static class Configuration
        {
            /// <summary>
            /// GET: Get SAMLSchacHomeOrganization and SAMLEntityID
            /// </summary>
            internal static string GetAuthSettings { get { return "config/authSettings"; } }

            /// <summary>
            /// PUT: Set SAMLSchacHomeOrganization and SAMLEntityID
            /// </summary>
            internal static string SetAuthSettings { get { return "config/authSettings"; } }

            /// <summary>
            /// GET: Returns all (returns 'DynData' and 'FileAdapter' info).
            /// </summary>
            internal static string GetSystemSettings { get { return "config/settings"; } }

            /// <summary>
            /// PUT: Update a value of a single key (update: 'DynData' and 'FileAdapter' settings).
            /// </summary>
            internal static string SetSystemSettings { get { return "config/settings"; } }
        }

        /// <summary>
        /// {0} is the share id. The download and upload shares use parallel paths, so mixing up the
        /// two properties would send an upload share id to a download share address.
        /// </summary>
        internal static class Shares
        {
            /// <summary>
            /// GET: Returns a collection of download shares.
            /// </summary>
            internal static string GetDownloadShares { get { return "shares/downloads"; } }

            /// <summary>
            /// POST: Create a new download share.
            /// </summary>
            internal static string CreateDownloadShare { get { return "shares/downloads"; } }

            /// <summary>
            /// GET: Returns info about a specific download share.
            /// </summary>
            internal static string GetDownloadShare { get { return "shares/downloads/{0}"; } }

            /// <summary>
            /// DELETE: Delete a share.
            /// </summary>
            internal static string DeleteDownloadShare { get { return "shares/downloads/{0}"; } }

            /// <summary>
            /// GET: Returns a collection of upload shares.
            /// </summary>
            internal static string GetUploadShares { get { return "shares/uploads"; } }

            /// <summary>
            /// POST: Create a new upload share.
            /// </summary>
            internal static string CreateUploadShare { get { return "shares/uploads"; } }

            /// <summary>
            /// GET: Returns info about a specific upload share.
            /// </summary>
            internal static string GetUploadShare { get { return "shares/uploads/{0}"; } }

            /// <summary>
            /// DELETE: Delete a upload share.
            /// </summary>
            internal static string DeleteUploadShare { get { return "shares/uploads/{0}"; } }
        }

        /// <summary>
        /// The comment names POST, even though the property name suggests a read.
        /// </summary>
        internal static class Resources
        {
            /// <summary>
            /// POST: Returns informations about resources.
            /// </summary>
            internal static string GetResources { get { return "resources"; } }
        }
    }
}
