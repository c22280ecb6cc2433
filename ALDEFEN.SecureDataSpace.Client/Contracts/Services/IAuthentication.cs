/*
 * Declares the asynchronous sign-in contract: getting a token from credentials, requesting,
 * validating and completing a password reset, probing reachability and fetching authentication
 * resources.
 */
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    public interface IAuthentication
    {
        /// <summary>
        /// authType and token default to null, so callers may omit them.
        /// </summary>
        Task<string> GetAuthenticationToken(string userName, string password, string language, string authType = null, string token = null);

        Task RequestPasswordReset(string userName, string language);

        Task<ResetPasswordTokenValidateResponse> ValidateToken(string authenticationToken);

        Task PasswordReset(string authenticationToken, string password);

        Task<bool> IsServiceReachable();

        Task<AuthInitResources> GetAuthenticationResources();
    }
}
