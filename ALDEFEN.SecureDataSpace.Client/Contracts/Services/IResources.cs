using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    public interface IResources
    {
        /// <summary>
        /// This method returns rest endpoints for communication with server and resources.
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <returns>authentication token, resource token, URL of a server and list of tag - resource relation</returns>
        Task<ClientResources> GetResources(string authenticationToken);
    }
}
