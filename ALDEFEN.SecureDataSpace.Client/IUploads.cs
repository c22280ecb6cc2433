using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client
{
    /// <summary>
    /// This interface declares methods for uploading files, without authentication.
    /// </summary>
    public interface IUploads
    {
        /// <summary>
        /// Method for uploading a file to a uploadshare.
        /// </summary>
        /// <remarks>
        /// This method is meant to be used in scenarios where no Authentication token is provided.
        /// This method assumes that the HostUri already points to an Upload share.
        /// </remarks>
        /// <param name="parentId">represents id of the parent node. Only uploadshare nodes are allowed</param>
        /// <param name="fileName">represents name of the new file</param>
        /// <param name="uploadKey">socket endpoint credentials for public requests</param>
        /// <param name="classification"> represent classification of the new file</param>
        /// <param name="bytes"> represent file content</param>
        /// <param name="progress"> represent Acton of current progress</param>
        /// <param name="chunkSize"> represent size of chunk</param>
        /// <param name="fileSize"> represent size of file</param>
        /// <param name="notes"> represent some notes for the file</param>
        /// <returns>Creates a file in the given folder if the user has write access recursively</returns>
        Task<Node> UploadFileWithProgress(int parentId, string fileName, string uploadKey, Classification classification, byte[] bytes, System.IProgress<float> progress, int? chunkSize = default(int?), int? fileSize = default(int?), string notes = default(string));
    }
}
