using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    public interface IPublic
    {
        /// <summary>
        /// Takes an authentication token even though the interface is named IPublic.
        /// </summary>
        Task<BrandingInfo> GetBrandingInfo(string authenticationToken);

        /// <summary>
        /// Method for getting information about current version
        /// </summary>
        /// <returns>returns name and version of software</returns>
        Task<SoftwareVersionData> GetSoftwareVersionInfo();
    }
}
