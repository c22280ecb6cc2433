using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface defines methods for managing folders. A <b>Folder</b> is a container of other files and folders with no encryption (<b>datarooms</b>) or with an additional encryption (the <b>dataspace</b>; root folder of the datavault is always of this type).
    /// 
    /// Folders have these attributes:
    /// 
    /// - id: the id of a folder
    /// - href: the href path of a folder
    /// - name: the name of a folder. For any folder, that is still busy uploading, a postfix ".part" is appended
    /// - sizeOnStorage: Size of all files in bytes
    /// - encrypted: States if the current folder is encrypted. Only Datarooms may be encrypted.
    /// - nodes: counters for containing nodes
    /// 
    /// - createTimeStamp: Timestamp when the folder was created.
    /// - createBy: WAuthorization data of the user who created the folder
    /// - modifyTimeStamp: Timestamp when last modification took place.
    /// - modifyBy: Authorization data of user who last modified the folder
    /// 
    /// - reference: Node id of the alias. Defined if the folder is an alias (link) to another one.
    /// - next: node id of the next node
    /// - errors array of all errors that had to be dealt with for this node
    /// 
    /// - Overall utilized encryption space - only visible for users with encryption right
    /// - All informations that can be retrieved by querying for a file, defaulting to null
    /// </summary>
    public interface INodesFolders
    {
        /// <summary>
        /// Method for creating a folder in a room
        /// 
        /// Required rights:
        /// User with CreateFolder right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="parentId">represents the parent node id from the destination folder</param>
        /// <param name="folderName">represent the folder name</param>
        /// <returns>Creates a folder with the given name inside the folder(parentId)</returns>
        Task<FolderData> CreateFolder(string authenticationToken, int parentId, string folderName);

        /// <summary>
        /// Method for deleting a folder with all its content in room
        /// 
        /// Required rights:
        /// User with DeleteFolder right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of the folder that should be deleted</param>
        Task DeleteFolder(string authenticationToken, int folderId);

        /// <summary>
        /// Method for renaming a folder
        /// 
        /// Required rights:
        /// User with write access to the Configuration Folder and Update Folder right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of the folder that should have a new name</param>
        /// <param name="folderName">represents the new folder name</param>
        /// <returns>Returns a folder with a new name</returns>
        Task<FolderData> RenameFolder(string authenticationToken, int folderId, string folderName);

        /// <summary>
        /// Method for getting information about a folder with authentication token
        /// 
        /// Required rights:
        /// User with ListFolder right
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of the folder about which data should be retrieved</param>
        /// <returns>Returns information about the folder's details</returns>
        Task<FolderData> GetFolder(string authenticationToken, int folderId);

        /// <summary>
        /// Query Folder contents.
        /// 
        /// Required rights: Read right for the requested folder. Note that LIST rights are also used to grant order and view rights to the customer.
        /// 
        /// Returns all folders and files recursively that are stored within the folder identified. By default, only calling user's root folder may be listed. If the user has the right to list other folders (e.g. in a data room) recursive listing can be done by adding a z-order path id to the request.
        /// 
        /// It is possible to restrict the query to folders or files. Also, it's possible to specify the depth of recursion.
        ///</summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of a folder being queried</param>
        /// <param name="depthLevel">represents folder depth in for query</param>
        /// <param name="filter">represents value after which should be filtered</param>
        /// <param name="range">range values</param>
        /// <returns>returns a list of nodes (folders and files) that are stored within the folder identified</returns>
        Task<BaseList<Node>> GetNodesInFolder(string authenticationToken, int folderId, int? depthLevel = default(int?), string filter = default(string), Range range = default(Range));

        /// <summary>
        /// Method for renaming a folder
        /// 
        /// Required rights:
        /// User with UpdateFolder right
        /// User with write access to the Configuration Folder
        ///</summary>
        /// <obsolete/>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of the folder that should have a new name</param>
        /// <param name="folderName">represent the new folder name</param>
        /// <returns>Returns a folder with a new name</returns>
        [System.Obsolete("UpdateFolder is deprecated, please use RenameFolder instead.")]
        Task<FolderData> UpdateFolder(string authenticationToken, int folderId, string folderName);

        /// <summary>
        /// Method for getting information about a folder with authentication token
        /// 
        /// Required rights:
        /// Configuration Folder - user with ListFolder right
        ///</summary>
        /// <obsolete/>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="folderId">represents id of the folder about which data should be retrieved</param>
        /// <returns>Returns information about the folder's details</returns>
        [System.Obsolete("GetFolderData is deprecated, please use GetFolder instead.")]
        Task<FolderData> GetFolderData(string authenticationToken, int folderId);
    }
}
