/*
 * Declares fetching a branding timestamp and downloading the branding bundle as raw bytes.
 */
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client
{
    public interface IBranding
    {
        Task<long> GetTimestamp();

        Task<byte[]> DownloadBrandingBundle();
    }
}
