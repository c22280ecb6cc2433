using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Helpers;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    /// <summary>
    ///     Nodes service API endpoint allows you to manipulate files in the collaboration spaces and storage system.
    /// </summary>
    public class NodesFiles : BaseService, INodesFiles
    {
        #region Constructors

        /// <summary>
        /// Every constructor chains to the one taking host, token and proxy. A missing token
        /// becomes default(CancellationToken), which is never cancelled, and a missing proxy
        /// becomes null.
        /// </summary>
        public NodesFiles(string hostUri) : this(hostUri, default(System.Threading.CancellationToken), null) { }

        public NodesFiles(string hostUri, System.Threading.CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public NodesFiles(string hostUri, System.Net.IWebProxy proxy) : this(hostUri, default(System.Threading.CancellationToken), proxy) { }

        public NodesFiles(string hostUri, System.Threading.CancellationToken cancellationToken, System.Net.IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        public NodesFiles(Uri hostUri) : this(hostUri, default(System.Threading.CancellationToken), null) { }

        public NodesFiles(Uri hostUri, System.Threading.CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public NodesFiles(Uri hostUri, System.Net.IWebProxy proxy) : this(hostUri, default(System.Threading.CancellationToken), proxy) { }

        public NodesFiles(Uri hostUri, System.Threading.CancellationToken cancellationToken, System.Net.IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        #endregion

        #region INodesFiles Members

        #region Node

        /// <summary>
        ///     Returns information about a file (file node).
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> File node id. </param>
        /// <returns> Returns instance of <see cref="Node" />. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found. </exception>
        public async Task<Node> GetFile(string authenticationToken, int fileId)
        {
            // Every call needs a non-blank token. Whitespace-only tokens are refused with
            // ArgumentNullException, the same as null.
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            var resourceUri = string.Format(ApiRequestUri.Nodes.GetNode, fileId);
            return await HttpClientEx
                            .ReadAsAsync<Node>(HostUri, resourceUri, authenticationToken, null)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Sets data of file (file node). The next values are changeable: expiration, name, classification and notes.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> File node id. </param>
        /// <param name="expiration"> Expiration parameters. </param>
        /// <param name="fileName"> New file name. </param>
        ///  <param name="classification"> New file classification. </param>
        /// <param name="notes"> New file notes. </param>
        /// <returns> Returns instance of <see cref="Node" />. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found. </exception>
        public async Task<Node> SetFile(string authenticationToken, int fileId, Expiration expiration, string fileName = null,
                                        Classification? classification = null, string notes = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // The second argument is true here and false in CreateFileUpload. Because every field
            // of an update is optional, fileName may be left unset when updating.
            ValidationHelper.ValidateRoomFolderFileName(fileName, true);

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.SetFile, fileId);
            // Fields left null are sent as part of the update request exactly as given.
            var request = new UpdateFileRequest {
                Expiration = expiration,
                Name = fileName,
                Classification = classification,
                Notes = notes
            };

            return await HttpClientEx
                            .PutAsJsonAsync<Node, UpdateFileRequest>(HostUri, resourceUri, authenticationToken, request)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Deletes a file node.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> File node id. </param>
        /// <returns> A task </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found. </exception>
        public async Task DeleteFile(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            var resourceUri = string.Format(ApiRequestUri.Nodes.DeleteNode, fileId);
            await HttpClientEx.DeleteAsync(HostUri, resourceUri, authenticationToken).ConfigureAwait(false);
        }

        #endregion

        #region Keys

        /// <summary>
        ///     Gets a file key for a data room scope.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> ID of the file whose key is requested. </param>
        /// <returns> File encryption key. See the PublicKey and Type properties for identification of the key. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The fileId parameter is missing. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in.. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to perform the operation. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found - The node or key id not found. </exception>
        public async Task<CryptoKey> GetDataRoomFileKey(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // Ids of zero or below are rejected locally before any request is made.
            if (fileId <= 0)
                throw new ArgumentOutOfRangeException(nameof(fileId));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.GetDataRoomFileKey, fileId);
            return await HttpClientEx
                            .ReadAsAsync<CryptoKey>(HostUri, resourceUri, authenticationToken, null)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Gets a file key for a data space scope.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> ID of the file whose key is requested. </param>
        /// <returns> File encryption key. See the PublicKey and Type properties for identification of the key. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The fileId parameter is missing. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in.. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to perform the operation. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found - The node or key id not found. </exception>
        public async Task<CryptoKey> GetDataSpaceFileKey(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            if (fileId <= 0)
                throw new ArgumentOutOfRangeException(nameof(fileId));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.GetDataSpaceFileKey, fileId);
            return await HttpClientEx
                            .ReadAsAsync<CryptoKey>(HostUri, resourceUri, authenticationToken, null)
                            .ConfigureAwait(false);
        }

        #endregion

        #region Download

        /// <summary>
        ///     Get information about a file (actually HTTP headers) including the size of the file.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> The file identifier. </param>
        /// <returns> </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The fileId parameter is missing. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to the file. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found - File not found. </exception>
        public async Task GetFileHeaders(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.GetFileHeaders, fileId);
            // Only the HEAD request is sent. The headers are not returned to the caller by this
            // method.
            await HttpClientEx.HeadAsync(HostUri, resourceUri, authenticationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Download a file, limited to 300 MB. For larger files use the DownloadFileWithProgress method which can retrieve files up to the size
        ///     of <see cref="long.MaxValue" />
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> The file identifier. </param>
        /// <param name="range"> Range in bytes. </param>
        /// <returns> </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The fileId parameter is missing. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to the file. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found - File not found. </exception>
        public async Task<byte[]> DownloadFile(string authenticationToken, int fileId, Range range = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // The range is validated before the request. A null range asks for the whole file,
            // which is bounded by the size limit stated in the summary.
            ValidationHelper.ValidateRange(range);

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.DownloadFile, fileId);
            return await HttpClientEx
                            .ReadAsByteArrayAsync(HostUri, resourceUri, authenticationToken, range)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Retrieve file chunks asynchronous using specific chunk size.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> The file identifier. </param>
        /// <param name="fileSize"> The file size in bytes. </param>
        /// <param name="progress"> Provide progress using IProgress which returns progress in percent. </param>
        /// <param name="chunkSize"> Bytes per chunk. If not specified the file size will be divided by 10. </param>
        /// <returns> Bytes downloaded from the server. Returns null if operation is canceled. </returns>
        public async Task<byte[]> DownloadFileWithProgress(string authenticationToken, int fileId, long fileSize, IProgress<float> progress,
                                                           int? chunkSize = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            try
            {
                // Convert.ToInt32 throws OverflowException when fileSize is above int.MaxValue, so
                // this method handles only sizes that fit in an int. The whole file is then held
                // in one array.
                var fullSize = Convert.ToInt32(fileSize);
                var fullFile = new byte[fullSize];

                // When no chunk size is given the file is split into about ten parts, and the
                // remainder of the division is added so that ten chunks reach the end. For
                // example, a 1005-byte file gives 1005 / 10 + 1005 % 10 = 100 + 5 = 105 bytes per
                // chunk: nine chunks of 105 bytes (945) and a final chunk of 60.
                chunkSize = chunkSize ?? ((fullSize / 10) + (fullSize % 10));
                var chunked = new byte[Convert.ToInt32(chunkSize)];
                var alreadyRead = 0;
                // When fileSize is zero the loop never runs, and an empty array is returned
                // without any request.
                while (alreadyRead < fullSize)
                {
                    // Cancellation is checked before each chunk request, so a cancelled token
                    // stops the download between chunks.
                    if (HttpClientEx.CancellationToken.IsCancellationRequested)
                        HttpClientEx.CancellationToken.ThrowIfCancellationRequested();

                    // The last chunk is clamped to the bytes still missing, so the copy below
                    // never runs past the end of fullFile.
                    var toRead = Math.Min(chunked.Length, fullSize - alreadyRead);

                    // Limit is the inclusive index of the last byte, so it is offset + length - 1.
                    // For example, the first 105-byte chunk asks for bytes 0 to 104 and the next
                    // for 105 to 209.
                    var range = new Range {
                        Offset = alreadyRead,
                        Limit = alreadyRead + toRead - 1,
                        Total = fullFile.Length
                    };

                    var resourceUri = string.Format(ApiRequestUri.NodesFiles.DownloadFile, fileId);
                    // The buffer is replaced by whatever the server returned for this range. Only
                    // toRead bytes of it are copied into fullFile.
                    chunked = await HttpClientEx
                                        .ReadAsByteArrayAsync(HostUri, resourceUri, authenticationToken, range)
                                        .ConfigureAwait(false);

                    Buffer.BlockCopy(chunked, 0, fullFile, alreadyRead, toRead);

                    // Progress is reported in percent of bytes received so far. It reaches exactly
                    // 100 on the last chunk, because alreadyRead + toRead then equals fullSize.
                    progress.Report(100f * (alreadyRead + toRead) / fullSize);

                    alreadyRead += toRead;
                }
                return fullFile;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
        }

        #endregion

        #region Download token

        /// <summary>
        ///     Creates a download token, used to retrieve files without further authentication.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> The file identifier. </param>
        /// <returns> </returns>
        /// <exception cref="UnauthorizedException"> User not logged in or current profile does not have access to the file. </exception>
        /// <exception cref="NotFoundException"> File not found. </exception>
        public async Task<string> GenerateDownloadToken(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.GenerateDownloadToken, fileId);
            var response = await HttpClientEx
                                .PostAsJsonAsync<DownloadTokenGenerateResponse> (HostUri, resourceUri, authenticationToken)
                                .ConfigureAwait(false);
            // Only the token string is returned from the response object.
            return response.DownloadToken;
        }

        #endregion

        #region UserFileKey

        /// <summary>
        ///     Gets a file encryption key for the current profile of the authenticated user.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="fileId"> The file identifier. </param>
        /// <returns> </returns>
        /// <exception cref="UnauthorizedException"> HTTP 401 User not logged in. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Node or key not found. </exception>
        public async Task<CryptoKey> GetUserFileKey(string authenticationToken, int fileId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // Ids of zero or below are rejected locally, here by ArgumentNullException rather than
            // ArgumentOutOfRangeException.
            if (fileId <= 0)
                throw new ArgumentNullException(nameof(fileId));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.GetUserFileKey, fileId);
            return await HttpClientEx
                            .ReadAsAsync<CryptoKey>(HostUri, resourceUri, authenticationToken, null)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Gets a file encryption key for the current profile of the authenticated user.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="userFileKeySets"> User file key sets </param>
        /// <returns> </returns>
        /// <exception cref="UnauthorizedException"> HTTP 401 User not logged in. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Node or key not found. </exception>
        public async Task SetUserFileKeys(string authenticationToken, IEnumerable<UserFileKeySetRequest> userFileKeySets)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));

            var resourceUri = ApiRequestUri.NodesFiles.SetUserFileKeys;
            // The key sets are sent in one batch request, wrapped as the Items of a
            // UserFileKeySetBatchRequest.
            var request = new UserFileKeySetBatchRequest {
                Items = userFileKeySets
            };

            await HttpClientEx.PostAsJsonAsync(HostUri, resourceUri, authenticationToken, request).ConfigureAwait(false);
        }

        #endregion

        #region Upload

        /// <summary>
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="parentId"> File ID of the folder where the new file will be created </param>
        /// <param name="fileName"> Name (display name) of the file </param>
        /// <param name="size"> Size in bytes </param>
        /// <param name="classification"> Data classification </param>
        /// <param name="expiration"> Parameters for setting expiration </param>
        /// <param name="notes"> UTF-8 encoded notes or other metadata associated with file. Maximum size of 8 MB. </param>
        /// <returns> Returns instance of <see cref="CreateFileUploadResponse" />. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The parentId or name parameters are missing. Name must not be an empty string. Note filename is bigger than the maximum limit. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to the folder. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found - The folder is not found - or the resource does not exist. </exception>
        public async Task<CreateFileUploadResponse> CreateFileUpload(string authenticationToken, int parentId, string fileName,
                                                                     Classification classification, long? size = null, Expiration expiration = null,
                                                                     string notes = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // The name is required when creating an upload, unlike in SetFile.
            ValidationHelper.ValidateRoomFolderFileName(fileName, false);

            var resourceUri = ApiRequestUri.NodesFiles.CreateFileUpload;
            var request = new CreateFileUploadRequest {
                ParentId = parentId,
                Name = fileName,
                Classification = classification,
                Size = size,
                Expiration = expiration,
                Notes = notes
            };

            return await HttpClientEx
                                    .PostAsJsonAsync<CreateFileUploadResponse, CreateFileUploadRequest>(HostUri, resourceUri, authenticationToken, request)
                                    .ConfigureAwait(false);
        }

        /// <summary>
        ///     Cancels a file upload and deletes all temporary data on server and client side.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="uploadId"> Upload ID. </param>
        /// <returns> </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request - The upload ID parameter is missing or the ID refers to inbox entry and not a session (DM backend error). </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized - User not logged in. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden - The user does not have authorization to the file upload session. </exception>
        public async Task CancelFileUpload(string authenticationToken, string uploadId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            // The upload id is a string and goes into the resource path, so blank ids are refused
            // before formatting the path.
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentNullException(nameof(uploadId));

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.CancelFileUpload, uploadId);
            await HttpClientEx.DeleteAsync(HostUri, resourceUri, authenticationToken).ConfigureAwait(false);

        }

        /// <summary>
        ///     Marks a file upload as complete.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="uploadId"> Upload ID. </param>
        /// <param name="fileKey"> Encrypted file encryption key required for integration with data server Zynk. </param>
        /// <param name="fileName"> Enables changing file name supplied when creating the file upload. </param>
        /// <param name="resolutionStrategy">
        ///     Directs the service in the unlikely event of file name collision on upload of the unencrypted
        ///     file to data server Zynk.
        /// </param>
        /// <param name="timeout"> Limit the operation on the server to the specified time. The server side operation is canceled if the time-out is exceeded. </param>
        /// <returns> Returns instance of <see cref="Node" />. </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request. </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized. </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden. </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found. </exception>
        public async Task<Node> CompleteFileUpload(string authenticationToken, string uploadId, FileKey fileKey = null, string fileName = null,
                                                   string resolutionStrategy = "autorename", TimeSpan? timeout = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentNullException(nameof(uploadId));
            // When no timeout is given, the server-side completion is limited to 10 minutes.
            if (timeout == null)
                timeout = TimeSpan.FromMinutes(10);

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.CompleteFileUpload, uploadId);
            var request = new CompleteUploadRequest {
                FileKey = fileKey,
                FileName = fileName,
                ResolutionStrategy = resolutionStrategy
            };

            // With no key, no new name and the default strategy, the request carries no JSON body
            // and only the timeout is passed. Any other combination sends a CompleteUploadRequest
            // body.
            if (request.FileKey == null && string.IsNullOrWhiteSpace(request.FileName) && request.ResolutionStrategy == "autorename")
            {
                return await HttpClientEx
                                .PutAsync<Node>(HostUri, resourceUri, authenticationToken, timeout)
                                .ConfigureAwait(false);
            }
            return await HttpClientEx
                            .PutAsJsonAsync<Node, CompleteUploadRequest>(HostUri, resourceUri, authenticationToken, request, timeout)
                            .ConfigureAwait(false);
        }

        /// <summary>
        ///     Uploads a file chunk consisting of an array of bytes.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="uploadId"> File node id. </param>
        /// <param name="bytes"> Bytes to upload. </param>
        /// <param name="range"> Range in bytes. </param>
        /// <param name="count"> Number of bytes to upload. </param>
        /// <returns> </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found </exception>
        public async Task UploadFile(string authenticationToken, string uploadId, byte[] bytes, Range range = null, int? count = null)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentNullException(nameof(uploadId));
            // An empty array is rejected along with null, so every call sends at least one byte.
            if (bytes == null || bytes.Length == 0)
                throw new ArgumentNullException(nameof(bytes));
            // The range is checked before sending. A null range is passed through to the HTTP
            // helper as is.
            ValidationHelper.ValidateRange(range);

            var resourceUri = string.Format(ApiRequestUri.NodesFiles.UploadFile, uploadId);
            await HttpClientEx
                    .PostAsByteArrayAsync(HostUri, resourceUri, authenticationToken, bytes, range, count)
                    .ConfigureAwait(false);
        }

        /// <summary>
        ///     Uploads a file chunks asynchronous using specific chunk size.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="uploadId"> File node id. </param>
        /// <param name="stream"> File stream to upload. </param>
        /// <param name="range"> Range in bytes. </param>
        /// <param name="chunkSize"> Buffer size for reading stream. </param>
        /// <returns> </returns>
        /// <exception cref="BadRequestException"> HTTP 400 Bad Request </exception>
        /// <exception cref="UnauthorizedException"> HTTP 401 Unauthorized </exception>
        /// <exception cref="ForbiddenException"> HTTP 403 Forbidden </exception>
        /// <exception cref="NotFoundException"> HTTP 404 Not Found </exception>
        public async Task UploadFile(string authenticationToken, string uploadId, Stream stream, Range range = null, int chunkSize = 1048576)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException(nameof(authenticationToken));
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentNullException(nameof(uploadId));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // The buffer is sized once from chunkSize, and each Read asks for at most that many
            // bytes.
            var bytes = new byte[chunkSize];
            long alreadyRead = 0;

            // Without a range the stream is treated as the whole file from offset 0. Its Length is
            // used as the total, so the stream must support Length.
            if (range == null)
                range = new Range {
                    Offset = 0,
                    Total = stream.Length
                };

            while (true)
            {
                // The same buffer is reused for every chunk. Reading stops only when Read returns
                // zero, not on a short read, since a stream may return fewer bytes than asked.
                var read = stream.Read(bytes, 0, chunkSize);
                if (read <= 0)
                    break;

                // Chunk offsets are shifted by the caller's starting offset, so a stream holding
                // part of a file lands at the right place. For example, with Offset 0 and a full
                // 1048576-byte read, the first chunk covers bytes 0 to 1048575.
                var chunkRange = new Range {
                    Offset = range.Offset + alreadyRead,
                    Limit = range.Offset + alreadyRead + read - 1,
                    Total = range.Total
                };

                // Passing read as the count limits the upload to the bytes filled by this read.
                // Without it, the stale tail of the reused buffer from an earlier, larger read
                // would be sent as well.
                await UploadFile(authenticationToken, uploadId, bytes, chunkRange, read).ConfigureAwait(false);

                alreadyRead += read;
            }
        }

        /// <summary>
        ///     Creates and completes an upload synchronously.
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="parentId"> File ID of the folder where the new file will be created. </param>
        /// <param name="fileName"> Name of the file. </param>
        /// <param name="classification"> Data classification. </param>
        /// <param name="bytes"> Bytes to upload. </param>
        /// <param name="progress"> Status of current upload. </param>
        /// <param name="chunkSize"> Bytes per chunk. Default is 10 MB. </param>
        /// <param name="fileSize"> The file size in bytes. </param>
        /// <param name="expiration"> Parameters for setting expiration. </param>
        /// <param name="notes"> UTF-8 encoded notes or other metadata associated with file. </param>
        /// <param name="fileKey"> Encrypted file encryption key required for integration with data server Zynk. </param>
        /// <param name="resolutionStrategy"> Directs the service in the unlikely event of file name collision on upload of the unencrypted file to data server Zynk (DEPRECATED). </param>
        /// <returns> Returns instance of <see cref="Node" />. </returns>
        [Obsolete("UploadFileWithProgress with byte array as function argument is deprecated, please use the streaming version.")]
        public async Task<Node> UploadFileWithProgress(string authenticationToken, int parentId, string fileName, Classification classification,
                                                       byte[] bytes, IProgress<float> progress, int? chunkSize = null, long? fileSize = null,
                                                       Expiration expiration = null, string notes = null, FileKey fileKey = null,
                                                       string resolutionStrategy = "autorename")
        {
            // The upload session must be created first, because every chunk and the completion
            // call are addressed by its UploadId.
            var response = await CreateFileUpload(authenticationToken, parentId, fileName, classification, fileSize, expiration, notes)
                                .ConfigureAwait(false);

            // The default chunk size for the byte-array path is 10 MB (10 * 1024 * 1024 = 10485760
            // bytes).
            if (chunkSize == null)
                chunkSize = 10 * 1024 * 1024;

            // When the array is exactly one chunk long, it is sent in a single call without a
            // range. Otherwise it is copied into a chunk buffer piece by piece.
            if (bytes.Length != chunkSize)
            {
                // The chunk buffer is no larger than the data itself. A 3 MB array with the 10 MB
                // default therefore gets a 3 MB buffer and is sent in one loop pass.
                var chunked = new byte[chunkSize > bytes.Length || chunkSize == null ? bytes.Length : Convert.ToInt32(chunkSize)];

                var alreadyRead = 0;
                while (alreadyRead < bytes.Length)
                {
                    if (HttpClientEx.CancellationToken.IsCancellationRequested)
                    {
                        HttpClientEx.CancellationToken.ThrowIfCancellationRequested();
                        await CancelFileUpload(authenticationToken, response.UploadId).ConfigureAwait(false);
                    }

                    // The last piece may be shorter than the buffer, so only toRead bytes are
                    // copied and sent.
                    var toRead = Math.Min(chunked.Length, bytes.Length - alreadyRead);

                    // The bytes are copied into the chunk buffer at position 0, because UploadFile
                    // sends the array from its start.
                    Buffer.BlockCopy(bytes, alreadyRead, chunked, 0, toRead);

                    // Limit is inclusive, so a piece of toRead bytes ends at alreadyRead + toRead - 1
                    // and the last one at the array's length - 1.
                    var range = new Range {
                        Offset = alreadyRead,
                        Limit = alreadyRead + toRead - 1,
                        Total = bytes.Length
                    };

                    // Only the toRead bytes of this piece are sent, not the rest of the buffer.
                    await UploadFile(authenticationToken, response.UploadId, chunked, range, toRead).ConfigureAwait(false);

                    // Progress is the percentage of the array sent so far. It reaches 100 after
                    // the last piece.
                    progress.Report(100f * (alreadyRead + toRead) / bytes.Length);

                    alreadyRead += toRead;
                }
            }
            else
            {
                await UploadFile(authenticationToken, response.UploadId, bytes, null, null).ConfigureAwait(false);
            }

            // Completion is requested only after every chunk has been sent, and the node it
            // returns is the created file.
            return await CompleteFileUpload(authenticationToken, response.UploadId, fileKey, fileName, resolutionStrategy).ConfigureAwait(false);
        }

        /// <summary>
        ///     Creates and completes an upload synchronously using a stream
        /// </summary>
        /// <param name="authenticationToken"> The authentication token acquired during login. </param>
        /// <param name="parentId"> File ID of the folder where the new file will be created. </param>
        /// <param name="fileName"> Name of the file. </param>
        /// <param name="classification"> Data classification. </param>
        /// <param name="stream"> The stream to upload. </param>
        /// <param name="progress"> Status of current upload. </param>
        /// <param name="fileSize"> The file size in bytes. </param>
        /// <param name="chunkSize"> Bytes per chunk. Default is 1 MB. </param>
        /// <param name="expiration"> Parameters for setting expiration. </param>
        /// <param name="notes"> UTF-8 encoded notes or other metadata associated with file. </param>
        /// <param name="fileKey"> Encrypted file encryption key required for integration with data server Zynk. </param>
        /// <param name="resolutionStrategy"> Directs the service in the unlikely event of file name collision on upload of the unencrypted file to data server Zynk (DEPRECATED). </param>
        /// <returns> Returns instance of <see cref="Node" />. </returns>
        public async Task<Node> UploadFileWithProgress(string authenticationToken, int parentId, string fileName, Classification classification,
                                                       Stream stream, IProgress<float> progress, long fileSize, int? chunkSize = null, Expiration expiration = null,
                                                       string notes = null, FileKey fileKey = null, string resolutionStrategy = "autorename")
        {
            // The session is created with the declared fileSize before any data is read from the
            // stream.
            var response = await CreateFileUpload(authenticationToken, parentId, fileName, classification, fileSize, expiration, notes)
                                .ConfigureAwait(false);

            // The default chunk size for the stream path is 1 MB (1048576 bytes), which matches
            // the default of the stream UploadFile overload.
            if (chunkSize == null)
                chunkSize = 1 * 1024 * 1024;

            var chunked = new byte[chunkSize.Value];

            long alreadyRead = 0;
            while (true)
            {
                // Cancellation is checked before each read, so the loop stops between chunks.
                if (HttpClientEx.CancellationToken.IsCancellationRequested)
                {
                    HttpClientEx.CancellationToken.ThrowIfCancellationRequested();
                    await CancelFileUpload(authenticationToken, response.UploadId).ConfigureAwait(false);
                }

                // The range is built before read is checked, but it is used only when read is
                // positive. A zero read ends the loop instead.
                var read = stream.Read(chunked, 0, chunked.Length);

                // The total is the caller's fileSize, not the stream length, so this path also
                // works when the stream cannot report its Length.
                var range = new Range {
                    Offset = alreadyRead,
                    Limit = alreadyRead + read - 1,
                    Total = fileSize
                };

                if (read > 0)
                {
                    // The read count is passed so that a short final read sends only the bytes it
                    // filled.
                    await UploadFile(authenticationToken, response.UploadId, chunked, range, read).ConfigureAwait(false);
                    // Progress is measured against the fileSize argument. If fileSize differs from
                    // the bytes the stream actually yields, the reported percentage will not end
                    // at 100.
                    progress.Report(100f*(alreadyRead + read)/fileSize);
                    alreadyRead += read;
                }
                else
                {
                    break;
                }
            }

            return await CompleteFileUpload(authenticationToken, response.UploadId, fileKey, fileName, resolutionStrategy).ConfigureAwait(false);
        }

        ///<summary>
        /// Renames a file
        /// </summary>
        /// <param name="authenticationToken">The authentication token acquired during login.</param>
        /// <param name="fileId">File node id.</param>
        /// <param name="fileName">File new name.</param>
        /// <returns>Returns instance of <see cref="Node"/>.</returns>
        /// <exception cref="BadRequestException">HTTP 400 Bad Request.</exception>
        /// <exception cref="UnauthorizedException">HTTP 401 Unauthorized.</exception>
        /// <exception cref="ForbiddenException">HTTP 403 Forbidden.</exception>
        /// <exception cref="NotFoundException">HTTP 404 Not Found.</exception>
        public async Task<Node> RenameFile(string authenticationToken, int fileId, string fileName)
        {
            // Renaming goes through SetFile with no expiration, classification or notes, so only
            // the name is sent as a change.
            return await SetFile(authenticationToken, fileId, null, fileName).ConfigureAwait(false);
        }

        #endregion

        #endregion
    }
}
