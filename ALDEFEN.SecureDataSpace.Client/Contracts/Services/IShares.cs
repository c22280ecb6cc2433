using System.Collections.Generic;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface represents methods to create, manage and read information about download shares
    /// </summary>
    public interface IShares
    {
        /// <summary>
        /// GetDownloadShares method returns all download shares (paged). This specifies which download shares will be returned. The results can also be sorted by the columns 
        /// ascending (+) or descending (-). Use sort=+id for example. All downloadshares have UploadShare API Versions >= V2
        /// 
        /// Required rights:
        /// User with ListDownloadShare right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="userId">represents user who creates download share. Used for filtering.</param>
        /// <param name="sort">represents path which shows the path of the file or folder that we want to be listed. Used for sorting. </param>
        /// <param name="range">range values</param>
        /// <returns>
        /// Returns all Download shares that satisfy the given parameters. Note that UploadShare data is null because source of download share is the FileId.
        /// Information about some of the downloadshares possible properties: id, name, size, timestamp, classification, path, hrefPath, notifyCreator, sendMail,
        /// mailRecipients, mailSubject, mailBody, expiration, password, type, status, fileId, lastDownload, maxDownloads, downloads
        /// </returns>
        Task<BaseList<DownloadShare>> GetDownloadShares(string authenticationToken, string userId, string sort = default(string), Range range = default(Range));

        /// <summary>
        /// Method for creating a download share on a file
        /// when the URL is accessed, the file will be downloaded
        ///
        /// Required rights:
        /// User with CreateDownloadShare right optionally UpdateUploadShare right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="fileId">represents id of a file</param>
        /// <param name="notifyCreator">bool that represents if an email with download link will be sent to the user who created the share</param>
        /// <param name="sendMail">bool indicating whether a mail should be sent</param>
        /// <param name="mailRecipients">represents List of mail addresses (separated with a semicolon) to which an e-mail with link for accessing download share should be sent</param>
        /// <param name="mailSubject">represents a text that will be used as a subject of an e-mail</param>
        /// <param name="mailBody">represents a text that will be inserted as body of an e-mail</param>
        /// <param name="expiration">represents the expiration date for a file or a folder </param>
        /// <param name="password">represents the password for the share</param>
        /// <param name="maxDownloads">number of downloads permitted for the file to be downloaded</param>
        /// <returns>Returns a download share</returns>
        Task<DownloadShare> CreateDownloadShare(string authenticationToken, int fileId, bool notifyCreator, bool sendMail, string mailRecipients = default(string), string mailSubject = default(string), string mailBody = default(string), Expiration expiration = default(Expiration), string password = default(string), int? maxDownloads = default(int?));

        /// <summary>
        /// Method for getting detailed information about a download share by download share id
        /// 
        /// Required rights:
        /// User with ListDownloadShare right)
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="downloadShareId">represents id of a download share</param>
        /// <returns>
        /// Returns a download share that has UploadShare API Versions >= V2. Note that UploadShare data is null because source of download share is the FileId.
        /// Information about some of the downloadshares possible properties: id, name, size, timestamp, classification, path, hrefPath, notifyCreator, sendMail,
        /// mailRecipients, mailSubject, mailBody, expiration, password, type, status, fileId, lastDownload, maxDownloads, downloads
        /// </returns>
        Task<DownloadShare> GetDownloadShare(string authenticationToken, int downloadShareId);

        /// <summary>
        /// Method for deleting a download share by download share id
        /// 
        /// Required rights:
        /// User with DeleteDownloadShare right)
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="downloadShareId">represents id of a download share</param>
        /// <returns></returns>
        Task DeleteDownloadShare(string authenticationToken, int downloadShareId);

        /// <summary>
        /// GetUploadShares method returns all upload shares (paged). This specifies which upload shares will be returned. The results can also be sorted by the columns ascending (+) or descending (-). Use sort=+id for example. 
        /// 
        /// Required rights:
        /// User with ListUploadShare right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="userId">represents user who creates upload share. Used for filtering.</param>
        /// <param name="sort">represents path which shows the path of the file or folder that we want to be listed. Used for sorting. </param>
        /// <param name="range">range values</param>
        /// <returns>
        /// Returns array of upload shares (Upload shares are a Table(based on an SQL database) representation of files or folders that will be uploaded from another application through a specifck link/generated URI)
        /// Information about some of the uploadshares possible properties: id, name, size, timestamp, classification, path, hrefPath, notifyCreator, sendMail,
        /// mailRecipients, mailSubject, mailBody, expiration, notes, password, type, status, targetId, uploadId, maxSlots, lastUpload, filesExpiryPeriod, shares, totalUploads, salt
        /// </returns>
        Task<BaseList<UploadShare>> GetUploadShares(string authenticationToken, string userId, string sort = default(string), Range range = default(Range));

        /// <summary>
        /// MCreateUploadShare method will create an upload share link for the target node identified with targetId.
        /// This is only possible if the user has DeliverFile right(to a data room or the configuration folder) and the target node is a folder.
        /// The result can also be sorted by the columns which are asc(+) or desc(-)(use sort=+path).
        /// 
        /// Required rights:
        /// User with CreateUploadShare right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="targetId">represents the target node in where files are uploaded</param>
        /// <param name="name">represents the name of the share</param>
        /// <param name="maxSlots">represents number of file slots permitted for upload</param>
        /// <param name="maxSize">represents permitted size of the files that should be uploaded</param>
        /// <param name="notifyCreator">represents whether an email should be sent to the creator of the share</param>
        /// <param name="sendMail">indicates whether a mail should be sent</param>
        /// <param name="mailRecipients">represents List of mail addresses (separated with a semicolon) to which an e-mail with link for accessing upload share should be sent</param>
        /// <param name="mailSubject">represents a text that will be used as a subject of an e-mail</param>
        /// <param name="mailBody">represents a text that will be inserted as body of an e-mail</param>
        /// <param name="expiration">represents the expiration date for a file or a folder </param>
        /// <param name="notes">represents notes for the share</param>
        /// <param name="password">represents the password for the share</param>
        /// <param name="filesExpiryPeriod">
        /// represents period in seconds after which  uploaded files are made inaccessible for webclient downloads (default period: 0 no expiration).
        /// The default value is 21 days (1814400 seconds).
        /// Data security rules still applicable.
        /// Only possible for upload shares to data rooms.
        /// The minimum value for this attribute is 86400 seconds for upload shares to data rooms and 0 for uploads to the configuration folder.
        /// </param>
        /// <returns>Returns upload share for the given target node</returns>
        Task<UploadShare> CreateUploadShare(string authenticationToken, int targetId, string name, long? maxSlots = default(long?), long? maxSize = default(long?), bool notifyCreator = false, bool sendMail = default(bool), string mailRecipients = default(string), string mailSubject = default(string), string mailBody = default(string), Expiration expiration = default(Expiration), string notes = default(string), string password = default(string), long? filesExpiryPeriod = default(long?));

        /// <summary>
        /// Method for getting detailed information about a download share by download share id
        /// 
        /// Required rights:
        /// User with ListUploadShare right)
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="uploadShareId">represents id of a download share</param>
        /// <returns>Api information on upload share (information about a target node is excluded)</returns>
        Task<UploadShare> GetUploadShare(string authenticationToken, int uploadShareId);

        /// <summary>
        /// Method for deleting a upload share by upload share id
        /// 
        /// Required rights:
        /// User with DeleteUploadShare right
        /// </summary>
        /// <param name="authenticationToken">represents access token</param>
        /// <param name="uploadShareId">represents id of an upload share</param>
        /// <returns></returns>
        Task DeleteUploadShare(string authenticationToken, int uploadShareId);
    }
}
