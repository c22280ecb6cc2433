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
    /// Node actions service provider.
    /// </summary>
    public class Nodes : BaseService, INodes
    {
        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        public Nodes(string hostUri) : this(hostUri, default(CancellationToken)) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public Nodes(string hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, default(IWebProxy)) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="proxy">Custom proxy information that will be used.</param>
        public Nodes(string hostUri, IWebProxy proxy) : this(hostUri, default(CancellationToken), proxy) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <param name="proxy">Custom proxy information that will be used.</param>
        public Nodes(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
          : base(hostUri, cancellationToken, proxy) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        public Nodes(Uri hostUri) : this(hostUri, default(CancellationToken)) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public Nodes(Uri hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, default(IWebProxy)) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="proxy">Custom proxy information that will be used.</param>
        public Nodes(Uri hostUri, IWebProxy proxy) : this(hostUri, default(CancellationToken), proxy) { }

        /// <summary>
        /// Intializes a new instance of <see cref="Nodes"/>.
        /// </summary>
        /// <param name="hostUri">Host URI that will be used.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <param name="proxy">Custom proxy information that will be used.</param>
        public Nodes(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
          : base(hostUri, cancellationToken, proxy) { }

        #region INodes implementation

        /// <summary>
        /// Gets all subnodes of the specified parent node.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="parentId">Parent ID.</param>
        /// <param name="filter">Search filter.</param>
        /// <param name="sort">Result sorter.</param>
        /// <param name="range">Range values.</param>
        /// <returns>Result of sub nodes</returns>
        public async Task<BaseList<Node>> GetAllNodes(string authenticationToken, int parentId, string filter, string sort, Range range = null)
        {
            // A depth of -1 lists every level below the parent, not only its direct children.
            return await GetNodes(authenticationToken, -1, parentId, filter, sort, range).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets all subnodes of the specified parent node.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="parentId">Parent ID.</param>
        /// <returns>Result of sub nodes</returns>
        public async Task<BaseList<Node>> GetAllNodes(string authenticationToken, int parentId)
        {
            // Empty filter and sort strings are passed so that neither is put into the query, and
            // no range is given, so paging is left to the server.
            return await GetAllNodes(authenticationToken, parentId, string.Empty, string.Empty).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets all nodes from root level.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <returns>All available nodes from root level.</returns>
        public async Task<BaseList<Node>> GetAllNodes(string authenticationToken)
        {
            // Parent ID 0 stands for the root level and leaves parent_id out of the query.
            return await GetAllNodes(authenticationToken, 0).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets top level nodes in the specified parent node.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="parentId">Parent ID.</param>
        /// <param name="filter">Search filter.</param>
        /// <param name="sort">Result sorter.</param>
        /// <param name="range">Range values.</param>
        /// <returns>Result of top level nodes.</returns>
        public async Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken, int parentId, string filter, string sort, Range range = null)
        {
            // A depth of 0 lists only the direct children of the parent.
            return await GetNodes(authenticationToken, 0, parentId, filter, sort, range).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets top level nodes in the specified parent node.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="parentId">Parent ID.</param>
        /// <returns>Result of top level nodes.</returns>
        public async Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken, int parentId)
        {
            return await GetTopLevelNodes(authenticationToken, parentId, string.Empty, string.Empty).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets all top level nodes from root level.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <returns>All available top level nodes from root level.</returns>
        public async Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken)
        {
            return await GetTopLevelNodes(authenticationToken, 0).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets nodes in the given node by using the specified depth level.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="depthLevel">Depth level</param>
        /// <param name="parentId">Parent ID.</param>
        /// <param name="filter">Search filter.</param>
        /// <param name="sort">Result sorter.</param>
        /// <param name="range">Range values.</param>
        /// <returns>Result of nodes.</returns>
        public async Task<BaseList<Node>> GetNodes(string authenticationToken, int depthLevel, int parentId, string filter, string sort, Range range = null)
        {
            var queryParameters = new Dictionary<string, object>();
            // depth_level is always sent. GetAllNodes passes -1 for every level below the parent
            // and GetTopLevelNodes passes 0 for direct children only.
            queryParameters.Add("depth_level", depthLevel);

            // A parentId of 0 means the root level, so parent_id is left out instead of being sent
            // as 0. Negative IDs are not rejected and are sent to the server as they are.
            if (parentId != 0)
            {
                queryParameters.Add("parent_id", parentId);
            }
            // A null, empty or whitespace-only filter or sort is left out of the query, so the
            // empty strings passed by the short overloads add nothing.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                queryParameters.Add("filter", filter);
            }
            if (!string.IsNullOrWhiteSpace(sort))
            {
                queryParameters.Add("sort", sort);
            }

            // ValidateRange is called before the null check, so it receives null whenever no range
            // is given. Offset and limit are sent independently, so either one can be given
            // without the other.
            ValidationHelper.ValidateRange(range);
            if (range != null)
            {
                if (range.Offset != null)
                {
                    // Adding to a Dictionary throws on a duplicate key. Each key is added at most
                    // once, so the order of these steps is free.
                    queryParameters.Add("offset", range.Offset);
                }

                if (range.Limit != null)
                {
                    queryParameters.Add("limit", range.Limit);
                }
            }

            var requestUri = ApiRequestUri.Nodes.GetNodes;

            // Always true here, because depth_level is added before any condition is checked. The
            // check only matters if that unconditional entry is ever removed.
            if (queryParameters.Any())
            {
                requestUri += "?";

                var queryStringOrder = 1;

                // The query is built in the order the pairs were added to the dictionary. The
                // server reads named parameters, so the order only matters when comparing request
                // strings.
                foreach (var queryParameter in queryParameters)
                {
                    requestUri += queryParameter.Key;
                    requestUri += "=";
                    // Each value is converted with ToString and then escaped, so a filter such as
                    // "name:cn:a b" reaches the server intact. Only keys written in this method
                    // are appended without escaping.
                    requestUri += Uri.EscapeDataString(queryParameter.Value.ToString());

                    // The separator is written after every pair except the last, counted by
                    // position, so the query never ends in '&'. With three parameters the result
                    // is "a=1&b=2&c=3".
                    if (queryParameters.Count != queryStringOrder)
                    {
                        requestUri += "&";
                    }

                    queryStringOrder++;
                }
            }

            // The result is deserialized as a BaseList of Node. Any errors in the request or in
            // deserialization come from HttpClientEx, not from this method.
            return await HttpClientEx.ReadAsAsync<BaseList<Node>>(HostUri, requestUri, authenticationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Searches nodes in the given node by using the specified depth level.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="searchString">Search string</param>
        /// <param name="depthLevel">Depth level</param>
        /// <param name="parentId">Parent ID.</param>
        /// <param name="filter">Search filter.</param>
        /// <param name="sort">Result sorter.</param>
        /// <param name="range">Range values.</param>
        /// <returns>Result of nodes.</returns>
        public async Task<BaseList<Node>> SearchNodes(string authenticationToken, string searchString, int depthLevel, int parentId, string filter, string sort, Range range = null)
        {
            var queryParameters = new Dictionary<string, object>();
            queryParameters.Add("depth_level", depthLevel);

            // A missing or whitespace-only search string becomes "*", so search_string is always
            // present in the request.
            if (!string.IsNullOrWhiteSpace(searchString))
            {
                queryParameters.Add("search_string", searchString);
            }
            else
            {
                // Uri.EscapeDataString turns this value into "%2A" on the wire.
                queryParameters.Add("search_string", "*");
            }

            if (parentId != 0)
            {
                queryParameters.Add("parent_id", parentId);
            }

            if (!string.IsNullOrWhiteSpace(filter))
            {
                queryParameters.Add("filter", filter);
            }
            if (!string.IsNullOrWhiteSpace(sort))
            {
                queryParameters.Add("sort", sort);
            }

            ValidationHelper.ValidateRange(range);
            if (range != null)
            {
                if (range.Offset != null)
                {
                    queryParameters.Add("offset", range.Offset);
                }

                if (range.Limit != null)
                {
                    queryParameters.Add("limit", range.Limit);
                }
            }

            var requestUri = ApiRequestUri.Nodes.SearchNodes;

            if (queryParameters.Any())
            {
                requestUri += "?";

                var queryStringOrder = 1;

                foreach (var queryParameter in queryParameters)
                {
                    requestUri += queryParameter.Key;
                    requestUri += "=";
                    requestUri += Uri.EscapeDataString(queryParameter.Value.ToString());

                    if (queryParameters.Count != queryStringOrder)
                    {
                        requestUri += "&";
                    }

                    queryStringOrder++;
                }
            }

            return await HttpClientEx.ReadAsAsync<BaseList<Node>>(HostUri, requestUri, authenticationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets a list of entities which misses keys for decryption.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="roomId">ID of a virtual data room to filter the result to.</param>
        /// <param name="fileId">ID of a virtual data room file to filter the result to.</param>
        /// <param name="userId">ID of a user to filter the result to.</param>
        /// <param name="range">Range values.</param>
        /// <returns>List of entities which misses keys for decryption.</returns>
        public async Task<MissingKeysResponse> GetMissingFileKeys(string authenticationToken, int? roomId = null, int? fileId = null, int? userId = null, Range range = null)
        {
            // A whitespace-only token is rejected too. It is reported as ArgumentNullException
            // even when it is not null.
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException(nameof(authenticationToken));
            }

            var queryParameters = new Dictionary<string, object>();

            // Each filter is optional. null means no filter, a positive ID is sent, and zero or a
            // negative ID throws before any request is made.
            if (roomId != null && roomId > 0)
            {
                queryParameters.Add("room_id", roomId);
            }
            else if (roomId != null && roomId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(roomId));
            }

            if (fileId != null && fileId > 0)
            {
                queryParameters.Add("file_id", fileId);
            }
            else if (fileId != null && fileId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(fileId));
            }

            if (userId != null && userId > 0)
            {
                queryParameters.Add("user_id", userId);
            }
            else if (userId != null && userId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(userId));
            }

            ValidationHelper.ValidateRange(range);
            if (range != null)
            {
                if (range.Offset != null)
                {
                    queryParameters.Add("offset", range.Offset);
                }

                if (range.Limit != null)
                {
                    queryParameters.Add("limit", range.Limit);
                }
            }

            var requestUri = ApiRequestUri.Nodes.GetMissingFileKeys;

            if (queryParameters.Any())
            {
                requestUri += "?";

                var queryStringOrder = 1;

                foreach (var queryParameter in queryParameters)
                {
                    requestUri += queryParameter.Key;
                    requestUri += "=";
                    // Unlike GetNodes and SearchNodes, values here go through Uri.EscapeUriString,
                    // which leaves reserved characters such as '&', '=' and '?' unescaped. Every
                    // value added in this method is an int, so the difference does not show today;
                    // a string value added later would be joined into the query as it stands.
                    requestUri += Uri.EscapeUriString(queryParameter.Value.ToString());

                    if (queryParameters.Count != queryStringOrder)
                    {
                        requestUri += "&";
                    }

                    queryStringOrder++;
                }
            }

            return await HttpClientEx.ReadAsAsync<MissingKeysResponse>(HostUri, requestUri, authenticationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Generates download token for ZIP operation.
        /// </summary>
        /// <param name="authenticationToken">Authentication token.</param>
        /// <param name="zipDownloadItems">Items for ZIP download.</param>
        /// <returns>Generated download token.</returns>
        public async Task<string> GenerateDownloadTokenForZip(string authenticationToken, IEnumerable<NodeId> zipDownloadItems)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException(nameof(authenticationToken));
            }
            // An empty collection is reported as ArgumentNullException, the same as null. Count()
            // enumerates the sequence, and the foreach below enumerates it again, so a lazy
            // sequence is evaluated more than once.
            if (zipDownloadItems == null || zipDownloadItems.Count() == 0)
            {
                throw new ArgumentNullException(nameof(zipDownloadItems));
            }

            foreach (var zipDownloadItem in zipDownloadItems)
            {
                // Only nodes of type "file" or "folder" are accepted for the ZIP. The first item
                // of any other type stops the whole call before anything is posted.
                ValidationHelper.ValidateNodeType(zipDownloadItem, "file", "folder");
            }

            var requestUri = ApiRequestUri.Nodes.GenerateDownloadTokenForZip;

            // The caller's sequence is stored without copying, so it is enumerated once more when
            // the body is serialized.
            var requestModel = new ZipDownloadRequest
            {
                Items = zipDownloadItems
            };

            var responseModel = await HttpClientEx.PostAsJsonAsync<DownloadTokenGenerateResponse, ZipDownloadRequest>(HostUri, requestUri, authenticationToken, requestModel).ConfigureAwait(continueOnCapturedContext: false);

            // The response is used without a null check. Only the token string is returned, and
            // the rest of the response model is dropped.
            return responseModel.DownloadToken;
        }

        #endregion
    }
}
