/*
 * Declares reading and writing of authentication and system settings as string-to-string
 * dictionaries, each call carrying an authentication token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    public interface IConfiguration
    {
        Task<Dictionary<string, string>> GetAuthSettings(string authenticationToken);

        /// <summary>
        /// Setters take the whole dictionary and return no result.
        /// </summary>
        Task SetAuthSettings(string authenticationToken, Dictionary<string, string> authenticationSettings);

        Task<Dictionary<string, string>> GetSystemSettings(string authenticationToken);

        Task SetSystemSettings(string authenticationToken, Dictionary<string, string> systemSettings);
    }
}
