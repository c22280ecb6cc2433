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
    ///     Node API's in Folders CRUD operations.
    /// </summary>
    public class NodesFolders : BaseService, INodesFolders
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        public NodesFolders(string hostUri) : this(hostUri, CancellationToken.None)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="cancellationToken">The cancellation token</param>
        public NodesFolders(string hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="proxy">The proxy</param>
        public NodesFolders(string hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <param name="proxy">The proxy</param>
        public NodesFolders(string hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        public NodesFolders(Uri hostUri) : this(hostUri, CancellationToken.None)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="cancellationToken">The cancellation token</param>
        public NodesFolders(Uri hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="proxy">The proxy</param>
        public NodesFolders(Uri hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NodesFolders" /> class.
        /// </summary>
        /// <param name="hostUri">The host URI</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <param name="proxy">The proxy</param>
        public NodesFolders(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        ///     Create a new <see cref="FolderData" /> with rename recognition.
        /// </summary>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="parentId">The folder id you are adding the new folder to.</param>
        /// <param name="folderName">A valid folder name.</param>
        /// <returns>
        ///     On success returns a <see cref="FolderData" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) A message/ok literal is returned if folderName was changed by the recognition process.
        ///     3) An exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     authenticationToken
        /// </exception>
        public async Task<FolderData> CreateFolder(string authenticationToken, int parentId, string folderName)
        {
            // The token is checked before the name, so a missing token and an invalid name
            // together report the token first. Whitespace-only tokens are rejected the same as
            // null.
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // The name is validated before any request is built, so an invalid name fails without
            // a network call.
            ValidationHelper.ValidateRoomFolderFileName(folderName);

            CreateFolderRequest apiRequest = new CreateFolderRequest
            {
                ParentId = parentId,
                Name = folderName
            };
            // parentId is sent in the JSON body as given and is not validated on the client. The
            // returned FolderData may carry a name other than folderName, as described in the
            // summary.
            return await HttpClientEx.PostAsJsonAsync<FolderData, CreateFolderRequest>(HostUri, ApiRequestUri.NodesFolders.CreateFolder, authenticationToken, apiRequest).ConfigureAwait(false);
        }

        /// <summary>
        ///     Delete a folder.
        /// </summary>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="folderId">The folder id</param>
        /// <returns>
        ///     On success returns a none awaitable task to be awaited.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) An exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     authenticationToken
        /// </exception>
        public async Task DeleteFolder(string authenticationToken, int folderId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // Deletion uses the generic node delete URI, not a folder-specific one. Any node id
            // passed here is sent as is.
            string uri = string.Format(ApiRequestUri.Nodes.DeleteNode, folderId);
            await HttpClientEx.DeleteAsync(HostUri, uri, authenticationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Rename a folder.
        /// </summary>
        /// <param name="authenticationToken">The authentication token.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="folderName">A valid folder name.</param>
        /// <returns>
        ///     On success returns a <see cref="FolderData" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) A message/ok literal is returned if folderName was changed by the recognition process.
        ///     3) An exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     authenticationToken
        /// </exception>
        /// <example>
        ///     <code>
        ///         <![CDATA[
        ///         using ALDEFEN.SecureDataSpace.Client.Services;
        ///         using ALDEFEN.SecureDataSpace.Client.Models;
        ///         public async Task RenameFolder(string authenticationToken)
        ///         {
        ///             // Initialize node folders
        ///             NodesFolders nodesFolders = new NodesFolders("https://eval.api.example:443");
        /// 
        ///             // The folder id
        ///             int folderId = 34669;
        /// 
        ///             // The new name of the folder.
        ///             string folderName = "New Folder Name";
        /// 
        ///             // Do folder rename
        ///             FolderData folderData = await nodesFolders.RenameFolder(authenticationToken, folderId, folderName);
        ///         }
        /// 		]]>
        ///     </code>
        /// </example>
        public async Task<FolderData> RenameFolder(string authenticationToken, int folderId, string folderName)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // Uses the same name rule as CreateFolder, so a name accepted on create is accepted on
            // rename.
            ValidationHelper.ValidateRoomFolderFileName(folderName);

            // folderId is formatted into the rename URI, while the new name travels only in the
            // request body.
            string uri = string.Format(ApiRequestUri.NodesFolders.RenameFolder, folderId);
            var updateFolderRequest = new UpdateFolderRequest
            {
                Name = folderName
            };
            // The request is a PUT whose body holds only Name.
            return await HttpClientEx.PutAsJsonAsync<FolderData, UpdateFolderRequest>(HostUri, uri, authenticationToken, updateFolderRequest).ConfigureAwait(false);
        }

        /// <summary>
        ///     Get folder details.
        /// </summary>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="folderId">The folder id</param>
        /// <returns>
        ///     On success returns a <see cref="FolderData" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) An exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     authenticationToken
        /// </exception>
        public async Task<FolderData> GetFolder(string authenticationToken, int folderId)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // Reads through the generic node URI and deserializes the body as FolderData. The id
            // is not checked against the node type on the client side.
            string uri = string.Format(ApiRequestUri.Nodes.GetNode, folderId);
            return await HttpClientEx.ReadAsAsync<FolderData>(HostUri, uri, authenticationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Get details of all objects in a folder (nodes).
        /// </summary>
        /// <remarks>
        ///     If depthLevel is 0, you will get only the content of the passed folder.
        ///     Otherwise the will return all of the content of the passed folder and all the sub folders recursively.
        /// </remarks>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="folderId">The folder id</param>
        /// <param name="depthLevel">The depth level</param>
        /// <param name="filter">The filter</param>
        /// <param name="range">If not null, Pagination will be applied on the response</param>
        /// <returns>
        ///     On success returns a <see cref="BaseList{T}" /> of type <see cref="Node" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) An exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     authenticationToken
        /// </exception>
        public async Task<BaseList<Node>> GetNodesInFolder(string authenticationToken, int folderId, int? depthLevel = null, string filter = null, Range range = null)
        {
            // Every parameter is checked after this token test, so a bad range never throws before
            // a missing token does.
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // Parameters go into the query in the order they are added here: parent_id,
            // depth_level, filter, offset, limit. The nodes endpoint takes the folder as parent_id.
            var parameters = new Dictionary<string, object>();
            parameters.Add("parent_id", folderId);
            // A depthLevel of 0 is still sent as depth_level=0, because only null leaves the
            // parameter out. A null depth lets the server use its own default.
            if (depthLevel != null)
            {
                parameters.Add("depth_level", depthLevel);
            }

            // An empty or whitespace filter is treated the same as no filter and is left off the
            // query.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                parameters.Add("filter", filter);
            }

            // ValidateRange runs before the null check below, so it is called even when range is
            // null. Range fields are only added once it has returned without throwing.
            ValidationHelper.ValidateRange(range);
            if (range != null)
            {
                // Offset and Limit are each optional. A range carrying only a limit still pages
                // from the server's default offset.
                if (range.Offset != null)
                {
                    parameters.Add("offset", range.Offset);
                }

                if (range.Limit != null)
                {
                    parameters.Add("limit", range.Limit);
                }
            }

            // i counts parameters already written, so an "&" goes between pairs but never after
            // the last one. For folder 7 with depth_level=2 and limit=50 the query becomes
            // "?parent_id=7&depth_level=2&limit=50".
            int i = 1;
            string uri = string.Format(ApiRequestUri.Nodes.GetNodes, folderId);
            // The "?" is only added when at least one parameter was set, which parent_id always
            // is.
            if (parameters.Any())
            {
                uri += "?";
                foreach (var parameter in parameters)
                {
                    uri += parameter.Key;
                    uri += "=";
                    // Only the value is escaped, with EscapeDataString, so a filter holding "&",
                    // "=", "?", "+" or "#" reaches the server as it was given. The keys are fixed
                    // literals and are not escaped.
                    uri += Uri.EscapeDataString(parameter.Value.ToString());
                    if (parameters.Count != i)
                    {
                        uri += "&";
                    }
                    i++;
                }
            }

            return await HttpClientEx.ReadAsAsync<BaseList<Node>>(HostUri, uri, authenticationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Rename a folder.
        /// </summary>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="folderId">The folder id</param>
        /// <param name="folderName">A valid folder name</param>
        /// <returns>
        ///     On success returns a <see cref="FolderData" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) An exception.
        /// </returns>
        [Obsolete("UpdateFolder is deprecated, please use RenameFolder instead.")]
        public async Task<FolderData> UpdateFolder(string authenticationToken, int folderId, string folderName)
        {
            // Passes straight through to RenameFolder, so it has the same validation and the same
            // exceptions.
            return await RenameFolder(authenticationToken, folderId, folderName).ConfigureAwait(false);
        }

        /// <summary>
        ///     Get details of a folder and its sub folders.
        /// </summary>
        /// <param name="authenticationToken">The authentication token</param>
        /// <param name="folderId">The folder id</param>
        /// <returns>
        ///     On success returns a <see cref="FolderData" />.
        ///     On failure returns:
        ///     1) An ErrorData containing a message about why the operation failed.
        ///     2) An exception.
        /// </returns>
        [Obsolete("GetFolderData is deprecated, please use GetFolder instead.")]
        public async Task<FolderData> GetFolderData(string authenticationToken, int folderId)
        {
            // Passes straight through to GetFolder. Despite the summary, only the one folder's
            // details come back, not its sub folders.
            return await GetFolder(authenticationToken, folderId).ConfigureAwait(false);
        }
    }
}
