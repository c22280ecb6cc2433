using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface defines methods for managing files.
    /// </summary>
    public interface INodesFiles
    {
        /// <summary>
        /// Method for getting information about a file.
        /// Required rights:
        /// User with ListFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>
        /// Returns a file which contains some basic information about the file: id, name, size, timestamp, classification, path status, state
        /// </returns>
        Task<Node> GetFile(string authenticationToken, int fileId);

        /// <summary>
        /// PATCH - Method for setting expiration period of a file, modifying name and rewrite file in a storage if the number of its versions should be increased
        /// 
        /// Required rights:
        /// User with ListFile, UpdateFile right right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <param name="expiration">represents the expiration date for a file or a folder</param>
        /// <param name="fileName">represents a new name for the file</param>
        /// <param name="classification">represents a new classification for the file</param>
        /// <param name="notes">represents new notes for the file</param>
        /// <returns>Returns the object <see cref="Node"/> that corresponds to this file id</returns>
        Task<Node> SetFile(string authenticationToken, int fileId, Expiration expiration, string fileName = default(string), Classification? classification = default(Classification?), string notes = default(string));

        /// <summary>
        /// DeleteFile method is used to delete a file in a dataspace or in a data room
        /// 
        /// Required rights:
        /// User with ListFile, DeleteFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        Task DeleteFile(string authenticationToken, int fileId);

        /// <summary>
        /// Returns the target node (the dataroom itself, a folder or the file) encrypted for a datavault owner
        /// 
        /// Additionally, creates an action log entry, if the target node is a file
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>Returns the object FileKey</returns>
        Task<CryptoKey> GetDataRoomFileKey(string authenticationToken, int fileId);

        /// <summary>
        ///  Returns the file encryption key, which is encrypted, with the owners (of the dataspace) public key.
        ///  It can later be transfered to a datavault, using the SetUserFileKeys method.
        ///
        ///  Additionally, creates an action log entry, if the target node is a file
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>Returns an instance of the encrypted file key</returns>
        Task<CryptoKey> GetDataSpaceFileKey(string authenticationToken, int fileId);

        /// <summary>
        /// This method is used to download a file along with a hash value
        ///
        /// Required rights:
        /// User with DownloadFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>Downloads a file from cloud and adds hash value</returns>
        Task GetFileHeaders(string authenticationToken, int fileId);

        /// <summary>
        /// This method is used to download a file. In case of multiple Versions, DownloadFile downloads the latest version
        /// 
        /// Required rights:
        /// User with DownloadFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <param name="range">represents range value</param>
        /// <returns>represents a transfer of the requested file. "412 Precondition Failed" if too many requests are being downloaded simultaneously</returns>
        Task<byte[]> DownloadFile(string authenticationToken, int fileId, Range range = default(Range));

        /// <summary>
        /// GenerateDownloadToken method is used to generate one time token
        ///  Required rights:
        /// User with DownloadFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>Returns the object DownloadToken</returns>
        Task<string> GenerateDownloadToken(string authenticationToken, int fileId);

        /// <summary>
        /// Returns the target node (the dataroom itself, a folder or the file) encrypted for a datavault owner
        ///
        ///  Works only for data rooms and files.
        ///  Additionally, creates an action log entry, if the target node is a file
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <returns>Returns an instance of the encrypted file key</returns>
        Task<CryptoKey> GetUserFileKey(string authenticationToken, int fileId);

        /// <summary>
        /// PATCH - Method for setting file key for every user stored in the body of the request
        ///
        /// Required rights:
        /// Vault Owner
        /// User with ListFile, UpdateFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="userFileKeySets">represents sets with user id and key of a file</param>
        Task SetUserFileKeys(string authenticationToken, IEnumerable<UserFileKeySetRequest> userFileKeySets);

        /// <summary>
        /// Method for creating request to prepare a file upload
        /// </summary>
        /// <remarks>
        /// The file upload has to be initiated via SSDgwServer before it can be uploaded to the storage via Azure.
        /// That's why this method exists.
        /// </remarks>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the parent node where the file should be added.If the id of the parent node and the name are already used, a new file version will be created</param>
        /// <param name="fileName">represents the file name or path (include directory name)</param>
        /// <param name="classification">represent classification of the new file</param>
        /// <param name="size">represents the file size</param>
        /// <param name="expiration">represents the expiration date for a file or a folder </param>
        /// <param name="notes">represents user-specific notes for the file</param>
        /// <returns></returns>
        Task<CreateFileUploadResponse> CreateFileUpload(string authenticationToken, int parentId, string fileName, Classification classification, long? size = default(long?), Expiration expiration = default(Expiration), string notes = default(string));

        /// <summary>
        /// This method is used to cancel an upload of a file from the web client, GW Server removes the uploaded file
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="uploadId">represents id of a file</param>
        /// <returns>Upload canceled</returns>
        Task CancelFileUpload(string authenticationToken, string uploadId);

        /// <summary>
        /// Method for completing the upload of a file
        ///
        /// Complete file upload is a REST API method, initiated by the client, after a file was uploaded from client to 
        /// storage (amazon S3, aureus/swift,...) via that client. The client can either upload a file to the dataspace or to a data room.
        /// The client can only upload chunks smaller then a specific size (e.g. 5MB). The "range" parameter may specify the
        /// chunk beeing uploaded.
        ///  The server thereby receives  range information that may be concatenated, information about encryption keys and the fileName (optionally). That fileName information could be for instance a path like "xxxxx/download.txt"
        ///  Range information is transfered with the header. If the upload behind an uploadshare should be finilized, the header field "finalizeShares" is set to "true" 
        ///  
        ///
        ///  On dataroom file upload, the encryption key (essential to decode the file) must be encryped for the datavault owners public key.
        ///  File name, classification and expiration date are optional.
        /// 
        /// Required rights:
        /// User with ListFile, UpdateFile right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="uploadId">represents id of a file</param>
        /// <param name="fileKey"> Represents file key encrypted in user's public key</param>
        /// <param name="fileName">represents the file name that we want to set up.If the name is the same as the name of the file that we are uploading a new version of the existing file will be created. </param>
        /// <param name="resolutionStrategy">represents the approach for resolving conflicts. Should be one of "abort", "overwrite" or "autorename"</param>
        /// <param name="timeout">How long to wait for any pending upload operations to finish until an exception is raised.</param>
        Task<Node> CompleteFileUpload(string authenticationToken, string uploadId, FileKey fileKey = default(FileKey), string fileName = default(string), string resolutionStrategy = "autorename", TimeSpan? timeout = null);

        /// <summary>
        /// Method for uploading a file
        /// 
        /// Complete file upload is the fourth step to do in REST API, initiated by the client, 
        /// after a file was uploaded from client to Amazon S3 via that client.
        /// The server thereby receives  range information that may be concatenated, information about encryption keys and the fileName (optionally). That fileName information could be for instance a path like "xxxxx/download.txt"
        ///  Range information is transfered with the header x. If the upload behind an uploadshare should be finilized, the header field "x-finalizeShares = true" 
        /// 
        /// Required rights:
        /// User with ListFile, UpdateFile right right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="uploadId">represents id of a file</param>
        /// <param name="bytes">a file as byte array</param>
        /// <param name="range">range information on transmitted chunk</param>
        /// <param name="count"> Represents chunk length</param>
        [System.Obsolete("This method has been deprecated. Please use INodesFiles.UploadFile(string, string, Stream, Range, int) instead.")]
        Task UploadFile(string authenticationToken, string uploadId, byte[] bytes, Range range, int? count);

        /// <summary>
        /// Asynchronously writes a stream to an existing file upload context of Dataspace API in chunks
        /// </summary>
        /// <param name="authenticationToken">the authentication token with which to authorize the request</param>
        /// <param name="uploadId">the id of the file upload context to which to upload the data</param>
        /// <param name="stream">the stream to read data from</param>
        /// <param name="range">the range to use for the upload</param>
        /// <param name="chunkSize">the size (in bytes) to use for the chunks to upload (defaults to 1,048,576 bytes, i.e. 1 megabyte)</param>
        Task UploadFile(string authenticationToken, string uploadId, Stream stream, Range range = default(Range), int chunkSize = 1024 * 1024);

        /// <summary>
        /// Downloads a file by given file node id and reports the progress asynchronously.
        /// </summary>
        /// <remarks>
        /// Supports downloading of multiple file versions by specifying range. In this case progress is reported for all the versions.
        /// Note, that the total size of the download needs to be specified if a range is supplied.
        /// </remarks>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <param name="fileSize">represents size of the file</param>
        /// <param name="progress">represents interface for reporting progress</param>
        /// <param name="chunkSize">represents size of chunk</param>
        /// <returns>byte array of downloaded file</returns>
        Task<byte[]> DownloadFileWithProgress(string authenticationToken, int fileId, long fileSize, System.IProgress<float> progress, int? chunkSize = default(int?));

        /// <summary>
        /// POST - Upload file to the server asynchronously
        /// 
        /// Required rights:
        /// User with ListFile, UpdateFile right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the destination folder</param>
        /// <param name="fileName">represents the file name</param>
        /// <param name="classification">represent classification of the new file</param>
        /// <param name="bytes">represents byte representation of a file</param>
        /// <param name="progress">represent Acton of current progress</param>
        /// <param name="chunkSize"> represent size of chunk</param>
        /// <param name="fileSize"> represent size of file</param>
        /// <param name="expiration">represents the expiration date for a file or a folder</param>
        /// <param name="notes">represent notes of current upload</param>
        /// <param name="fileKey">represents encrypted key of a file encrypted with users public key</param>
        /// <param name="resolutionStrategy">Technical name of the strategy to use for resolution. [endpoints that support this parameter will define acceptable values e.g. abort, autorename, overwrite]</param>
        /// <returns>Api information on uploaded file</returns>
        Task<Node> UploadFileWithProgress(string authenticationToken, int parentId, string fileName, Classification classification, byte[] bytes, System.IProgress<float> progress, int? chunkSize = default(int?), long? fileSize = default(long?), Expiration expiration = default(Expiration), string notes = default(string), FileKey fileKey = default(FileKey), string resolutionStrategy = "autorename");

        /// <summary>
        /// Method for renaming a file
        /// 
        /// Required rights:
        /// User with Listfile, UpdateFile write right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file that should have a new name</param>
        /// <param name="fileName">represent new name of the file</param>
        /// <returns>Api information on file with updated name</returns>
        Task<Node> RenameFile(string authenticationToken, int fileId, string fileName);
    }
}
