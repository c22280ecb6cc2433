/*
 * Wraps the server API used by the app. Initialize takes the host Uri, and authentication,
 * configuration, node browsing and editing, user accounts, sharing, branding and key handling go
 * through this interface. Uploads are available either in one call, through UploadFile or
 * UploadToInbox, or in stages through InitFileUpload, UpdateFileUpload with a byte Range,
 * CompleteUpload or FinalizeFileUpload, and CancelFileUpload. UpdateFileUpload, CancelFileUpload
 * and FinalizeFileUpload take no upload id, so the implementation holds the staged upload they act
 * on between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Models;


namespace ALDEFEN.Mobile
{
    public interface IRemoteService
    {
        void Initialize(Uri hostUri);

        /// <summary>
        /// Signs in with a user name and password against hostUri and returns a token string;
        /// authType defaults to "sql".
        /// </summary>
        Task<string> GetAuthenticationTokenAsync(string userName, string password, string hostUri, string authType = "sql");

        Task<Dictionary<string, string>> GetConfiguration();

        Task<AuthInitResources> GetAuthenticationResources();

        Task<AuthInitResources> GetAuthenticationResources(Uri uri);

        /// <summary>
        /// Lists the child items of parentId; files can be left out and the list limited to
        /// writeable items, and both options are off by default.
        /// </summary>
        Task<IEnumerable<Item>> GetAllNodes(int parentId, bool excludeFiles = false, bool onlyWriteables = false);

        /// <summary>
        /// Returns a collection of items rather than a single one; depth defaults to 1 and
        /// ignoreBanner to true.
        /// </summary>
        Task<IEnumerable<Item>> GetNode(int id, bool ignoreBanner = true, int depth = 1);

        /// <summary>
        /// Registers a customer with an upload key and personal details; title is optional and
        /// defaults to null.
        /// </summary>
        Task RegisterOnlineCustomer(
            string uploadKey,
            string mail,
            string salutation,
            string name,
            string lastName,
            string password,
            string title = null);

        /// <summary>
        /// Uploads with an upload key instead of a login; classification defaults to
        /// Confidential.
        /// </summary>
        Task<FileData> UploadToInbox(string fileName, string uploadKey, byte[] bytes, IProgress<float> progress,
            int? chunkSize, int? fileSize, string notes = null, Classification classification = Classification.Confidential, CancellationToken cancellationToken = default(CancellationToken));

        Task<InboxSettingsData> GetInboxSettings();

        /// <summary>
        /// Key members cover rescue key pairs per room, user and data-room file keys per file,
        /// posting encrypted keys for users, and listing the keys a file is missing.
        /// </summary>
        Task<UserKeyPairContainer> GetRescueKeyPair(int roomId);

        Task<CryptoKey> GetUserFileKey(int fileId, bool rethrow = false);

        Task<CryptoKey> GetDataRoomFileKey(int fileId, bool rethrow = false);

        Task PostFileKeys(List<UserFileKeySetRequest> encryptedKeys);

        Task<UserKeyPairContainer> GetUserKeys();

        Task<MissingKeysResponse> GetMissingFileKeys(int fileId);


        /// <summary>
        /// Starts a staged upload under parentId; size and expireAt may be null, and notes defaults
        /// to null.
        /// </summary>
        Task<CreateFileUploadResponse> InitFileUpload(
            int parentId,
            string fileName,
            Classification classification,
            long? size,
            DateTime? expireAt,
            string notes = null);

        Task<bool> UpdateFileUpload(byte[] bytes, Range range);

        Task<bool> CancelFileUpload();

        /// <summary>
        /// resolution defaults to "autorename"; the other overload passes a FileKey in place of a
        /// resolution.
        /// </summary>
        Task<FileData> CompleteUpload(string uploadId, string resolution = "autorename");

        Task<FileData> CompleteUpload(string uploadId, FileKey fileKey);

        Task<FileData> FinalizeFileUpload(FileKey fileKey);


        Task<FileItem> GetFileData(int id);

        Task<FileItem> GetRemoteFileData(int id);        

        /// <summary>
        /// The branding members take a customer id and return a timestamp as a long or the bundle
        /// as raw bytes.
        /// </summary>
        Task<long> GetBrandingTimestamp(string customerId);        

        Task<byte[]> DownloadBrandingBundle(string customerId); 

        Task<BrandingInfo> GetBrandingInfo();        

        Task<BaseList<RoomUser>> GetUserRoomPermissions(int roomId);

        Task<string> GetDownloadUrl(int fileId);

        /// <summary>
        /// Download returns only a bool, while DownloadFile returns the bytes; both report progress
        /// as a float and take an optional chunk size.
        /// </summary>
        Task<bool> Download(FileItem file, IProgress<float> progress = null, int? chunkSize = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<byte[]> DownloadFile(FileItem fileItem, IProgress<float> progress, int? chunkSize = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes classification as an int, unlike the Classification enum used by InitFileUpload;
        /// fileKey defaults to null.
        /// </summary>
        Task<FileData> UploadFile(int parentId, string fileName,  int classification, byte[] bytes, IProgress<float> progress,
            int? chunkSize, long? fileSize, DateTime? expireAt, string notes, CancellationToken cancellationToken = default(CancellationToken), FileKey fileKey = null);
        
        Task<bool> CreateNode(int? parentId, string name, bool isSubRoom);

        Task DeleteNode(Item node);

        Task<bool> RenameNode(Item node);
        
        /// <summary>
        /// Every property argument after id is optional and defaults to null.
        /// </summary>
        Task<bool> UpdateFileProperties(int id, DateTime? expirationDate = null,
            string name = null, Classification? classification = null, string comment = null);

        /// <summary>
        /// Both MoveNode and CopyNode take the item to act on first and the target item second.
        /// </summary>
        Task MoveNode(Item itemToBeCopied, Item copyToItem);

        Task CopyNode(Item itemToBeCopied, Item copyToItem);

        Task LogoutAsync();

        Task<User> GetUser();

        Task<UserAccount> GetUserAccount();

        Task<bool> SetUserAccount(UserAccount userAccount);
        
        Task<bool> SetPassword(string oldPassword, string newPassword);
        
        Task<bool> RequestPasswordReset(string username);
        
        /// <summary>
        /// host defaults to null and showUnhandledException to false.
        /// </summary>
        Task<bool> IsConnected(string host = null, bool showUnhandledException = false);

        /// <summary>
        /// Creates a download share for a file; recipients are passed in one string, and password
        /// is optional.
        /// </summary>
        Task<DownloadShare> Share(int fileId, bool notifyCreator, bool sendMail, string mailRecipients, DateTime? expireAt, string password = null);

        /// <summary>
        /// HandleGeneralExceptions returns a bool per exception, while the HandleUnknownException
        /// overloads return nothing and one of them takes a title and a message.
        /// </summary>
        bool HandleGeneralExceptions(Exception ex);

        void HandleUnknownException(string title, string message, Exception ex);

        void HandleUnknownException(Exception ex);
    }
}
