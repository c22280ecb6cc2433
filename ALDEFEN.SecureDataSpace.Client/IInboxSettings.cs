/*
 * Declares reading inbox settings and updating their file-count limit, per-file size limit in
 * megabytes and lock flag.
 */
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client
{
    public interface IInboxSettings
    {
        Task<InboxSettingsData> GetSettings(string authenticationToken);
        Task UpdateSettings(string authenticationToken, int maxNumberOfFiles, int maxFileSizeMB, bool locked);
    }
}
