namespace ALDEFEN.SecureDataSpace.Client
{
    #region using

    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    using ALDEFEN.SecureDataSpace.Client.Helpers;
    using ALDEFEN.SecureDataSpace.Client.Internals;
    using ALDEFEN.SecureDataSpace.Client.Internals.Models;
    using ALDEFEN.SecureDataSpace.Client.Models;
    using ALDEFEN.SecureDataSpace.Client.Services;

    #endregion

    /// <summary>
    /// Provides methods for uploading files.
    /// </summary>
    public class Uploads : BaseService, IUploads
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        public Uploads(string hostUri)
            : this(hostUri, default(CancellationToken), default(IWebProxy))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Uploads(string hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, default(IWebProxy))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="proxy">(Optional) The proxy to use.</param>
        public Uploads(string hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="proxy">(Optional) The proxy to use.</param>
        public Uploads(string hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        public Uploads(Uri hostUri)
            : this(hostUri, default(CancellationToken), default(IWebProxy))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Uploads(Uri hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, default(IWebProxy))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="proxy">(Optional) The proxy to use.</param>
        public Uploads(Uri hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploads"/> class.
        /// </summary>
        /// <param name="hostUri">The URI of the host.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="proxy">(Optional) The proxy to use.</param>
        public Uploads(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Uploads a file with progress.
        /// </summary>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="fileName">Filename of the file.</param>
        /// <param name="uploadKey">The room upload key.</param>
        /// <param name="classification">The classification.</param>
        /// <param name="bytes">The bytes.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="chunkSize">Size of the chunk (optional).</param>
        /// <param name="fileSize">Size of the file (optional).</param>
        /// <param name="notes">The notes (optional.</param>
        /// <returns>Uploaded node</returns>
        public async Task<Node> UploadFileWithProgress(int parentId, string fileName, string uploadKey, Classification classification, byte[] bytes, IProgress<float> progress, int? chunkSize = default(int?), int? fileSize = default(int?), string notes = default(string))
        {
            // The upload key identifies the drop-off inbox, so a blank or whitespace key is
            // rejected before any request is made.
            if (string.IsNullOrWhiteSpace(uploadKey))
            {
                throw new ArgumentNullException(nameof(uploadKey));
            }

            ValidationHelper.ValidateRoomFolderFileName(fileName, false);

            // An empty array is rejected because the chunk loop would send nothing, and the
            // default chunk size would be zero.
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // 1. Prepare
            var url = ApiRequestUri.Inbox.InitializeUpload;
            var uploadRequest = new InboxUploadRequest
            {
                Name = fileName,
                UploadKey = uploadKey,
                Size = fileSize,
                Notes = notes
            };

            // Opening the upload returns the token that every later chunk, completion and cancel
            // request is addressed by.
            var createFileUploadRequestResult = await this.HttpClientEx.PostAsJsonAsync<CreateFileUploadResponse, InboxUploadRequest>(this.HostUri, url, string.Empty, uploadRequest).ConfigureAwait(false);

            var uploadToken = createFileUploadRequestResult.UploadToken;

            // Chunks are sent in order and the upload is then completed; a cancelled upload yields
            // the default Node.
            return await this.UploadAndFinish(uploadToken, chunkSize, bytes, progress).ConfigureAwait(false);
        }

        /// <summary>
        /// Uploads a node and prepares it to be added to a node collection.
        /// </summary>
        /// <param name="uploadToken">The upload token.</param>
        /// <param name="chunkSize">Size of the chunk in bytes.</param>
        /// <param name="bytes">The bytes to send.</param>
        /// <param name="progress">The progress to track.</param>
        /// <param name="fileKey">The file key.</param>
        /// <param name="resolutionStrategy">The resolution strategy.</param>
        /// <returns>An uploaded system node.</returns>
        /// <exception cref="ArgumentNullException">Upload Token</exception>
        private async Task<Node> UploadAndFinish(string uploadToken, int? chunkSize, byte[] bytes, IProgress<float> progress, FileKey fileKey = default(FileKey), string resolutionStrategy = "autorename")
        {
            // The token from the prepare step is part of every upload, complete and cancel URL, so
            // nothing can proceed without it.
            if (string.IsNullOrWhiteSpace(uploadToken))
            {
                throw new NullReferenceException(nameof(uploadToken));
            }

            Node result = default(Node);

            try
            {
                var createUpload = new Func<Task<Node>>(
                    async () =>
                        {
                            // When no chunk size is given, it is a tenth of the length plus the
                            // remainder of dividing by ten, so at most eleven chunks are sent; for
                            // 105 bytes that is 10 + 5 = 15 bytes per chunk, giving seven chunks.
                            chunkSize = chunkSize ?? (bytes.Length / 10) + (bytes.Length % 10);

                            var chunk = new byte[Convert.ToInt32(chunkSize)];
                            var loaded = 0;

                            // 2. Upload
                            //
                            // Read one chunk of data from the stream and send it off to the API. This is repeated
                            // until all bytes are read from the stream and sent to the API.
                            while (loaded < bytes.Length)
                            {
                                // Cancellation is checked once per chunk before posting, so a
                                // chunk already being sent is not interrupted here.
                                if (this.HttpClientEx.CancellationToken.IsCancellationRequested)
                                {
                                    this.HttpClientEx.CancellationToken.ThrowIfCancellationRequested();
                                }

                                // Every chunk is full size except possibly the last, which takes
                                // only the bytes that remain. For 105 bytes in 15-byte chunks, the
                                // last len is also 15; for 100 bytes in 15-byte chunks, it is 10.
                                var len = Math.Min(chunk.Length, bytes.Length - loaded);
                                Buffer.BlockCopy(bytes, loaded, chunk, 0, len);
                                // Limit is inclusive, so the first 15-byte chunk of 105 bytes is
                                // sent as offset 0, limit 14, total 105.
                                var rangeHeader = new Range
                                {
                                    Offset = loaded,
                                    Limit = loaded + len - 1,
                                    Total = bytes.Length
                                };

                                var url = string.Format(ApiRequestUri.Uploads.UploadFile, uploadToken);

                                await this.HttpClientEx.PostAsByteArrayAsync(this.HostUri, url, uploadToken, chunk, rangeHeader, len).ConfigureAwait(false);

                                // Progress runs from above 0 to exactly 100 and is reported after
                                // each chunk is posted. For example, after the first 15 of 105
                                // bytes it reports about 14.29.
                                progress.Report((100f * (loaded + len)) / bytes.Length);

                                // prepare the next chunk
                                loaded += len;
                            }

                            // 3. Finish
                            var finishUrl = string.Format(ApiRequestUri.Uploads.CompleteUpload, uploadToken);

                            // With a file key, the completion sends it together with the
                            // resolution strategy, which defaults to "autorename". Without one,
                            // the upload is completed by a bare PUT.
                            if (fileKey != null)
                            {
                                var completeRequest = new CompleteUploadRequest { FileKey = fileKey, ResolutionStrategy = resolutionStrategy };

                                return await this.HttpClientEx.PutAsJsonAsync<Node, CompleteUploadRequest>(this.HostUri, finishUrl, uploadToken, completeRequest).ConfigureAwait(false);
                            }

                            return await this.HttpClientEx.PutAsync<Node>(this.HostUri, finishUrl, uploadToken).ConfigureAwait(false);
                        });

                // Passing the client's token to Task.Run means cancellation before or during the
                // loop ends as an OperationCanceledException (a TaskCanceledException before the
                // loop) at this await, which the catch below handles.
                result = await Task.Run(createUpload, this.HttpClientEx.CancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // On cancellation the server is asked to drop the partial upload, by a client
                // without the cancelled token so that the request goes out. The method then
                // returns the default Node, so callers get null rather than an exception.
                var cancelUrl = string.Format(ApiRequestUri.Uploads.CancelUpload, uploadToken);
                new Internals.Services.HttpClientEx { Proxy = this.HttpClientEx.Proxy }.DeleteAsync(this.HostUri, cancelUrl, uploadToken);
            }

            return result;
        }

        #endregion
    }
}
