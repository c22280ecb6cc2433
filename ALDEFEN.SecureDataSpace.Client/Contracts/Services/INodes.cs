using System.Collections.Generic;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface defines methods for querying nodes (rooms, folders and files).
    /// </summary>
    public interface INodes
    {
        /// <summary>
        /// Returns all nodes below the given parent node.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the parent node</param>
        /// <param name="filter">represents value after which should be filtered</param>
        /// <param name="sort">represents value after which should be sorted</param>
        /// <param name="range">range values</param>
        Task<BaseList<Node>> GetAllNodes(string authenticationToken, int parentId, string filter, string sort, Range range = default(Range));

        /// <summary>
        /// Returns all nodes below the given parent node.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the parent node</param>
        Task<BaseList<Node>> GetAllNodes(string authenticationToken, int parentId);

        /// <summary>
        /// Returns all nodes.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        Task<BaseList<Node>> GetAllNodes(string authenticationToken);

        /// <summary>
        /// Returns the nodes on the first level below the given parent node.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the parent node</param>
        /// <param name="filter">represents value after which should be filtered</param>
        /// <param name="sort">represents value after which should be sorted</param>
        /// <param name="range">range values</param>
        Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken, int parentId, string filter, string sort, Range range = default(Range));

        /// <summary>
        /// Returns the nodes on the first level below the given parent node.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents id of the parent node</param>
        Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken, int parentId);

        /// <summary>
        /// Returns the nodes on the top level.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        Task<BaseList<Node>> GetTopLevelNodes(string authenticationToken);

        /// <summary>
        /// Returns the nodes below the given parent node down to the given depth.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="depthLevel">represents the depth of the query</param>
        /// <param name="parentId">represents id of the parent node</param>
        /// <param name="filter">represents value after which should be filtered</param>
        /// <param name="sort">represents value after which should be sorted</param>
        /// <param name="range">range values</param>
        Task<BaseList<Node>> GetNodes(string authenticationToken, int depthLevel, int parentId, string filter, string sort, Range range = default(Range));

        /// <summary>
        /// Returns the file keys that are missing for users.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="roomId">represents id of a room</param>
        /// <param name="fileId">represents id of a file</param>
        /// <param name="userId">represents id of a user</param>
        /// <param name="range">range values</param>
        Task<MissingKeysResponse> GetMissingFileKeys(string authenticationToken, int? roomId = default(int?), int? fileId = default(int?), int? userId = default(int?), Range range = default(Range));

        /// <summary>
        /// Generates a download token for a zip archive of the given nodes.
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="zipDownloadItems">represents the nodes to put into the archive</param>
        Task<string> GenerateDownloadTokenForZip(string authenticationToken, IEnumerable<NodeId> zipDownloadItems);
    }
}
