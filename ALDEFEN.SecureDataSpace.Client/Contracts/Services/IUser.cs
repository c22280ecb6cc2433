using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface declares all necessary methods for the user service. It does not declare the login as it is defined in the Auth section.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// GetUserAccount method returns UserAccount which represent information about user account which is logged in
        /// Required rights:
        /// User with GetUserDetails right to a group which should be retrieved
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <returns>Returns an instance of UserAccount</returns>
        Task<UserAccount> GetUserAccount(string authenticationToken);

        /// <summary>
        /// Sets the information about user account
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <param name="userAccount"> represent instance of UserAccount</param>
        /// <returns>Returns an instance of UserAccount</returns>
        Task<UserAccount> SetUserAccount(string authenticationToken, UserAccount userAccount);

        /// <summary>
        /// GetCustomerInfo method returns information about customer account
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <returns>Returns an instance of CustomerData</returns>
        Task<CustomerData> GetCustomerInfo(string authenticationToken);

        /// <summary>
        /// GetUserKeys method returns keys generated during SSE keys setup ceremony
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <returns>Returns an instance of UserKeyPairContainer</returns>
        Task<UserKeyPairContainer> GetUserKeys(string authenticationToken);

        /// <summary>
        /// GetCustomerKeys method returns the keys of the owner of the data space
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <returns>Returns an instance of AccountUserKeys</returns>
        Task<AccountUserKeys> GetCustomerKeys(string authenticationToken);

        /// <summary>
        /// Sets public and private keys of a user which are encrypted using user certificate thumbprint and user token security
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <param name="userKeys">represents public and private keys of a user</param>
        Task SetUserKeys(string authenticationToken, UserKeyPairContainer userKeys);

        /// <summary>
        /// SetPassword method sets the password of the user which is logged in
        ///  Required rights:
        /// User with SetUserPassword right
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        /// <param name="oldPassword">represents old logged in user password</param>
        /// <param name="newPassword"> represents new logged in user password</param>
        Task SetPassword(string authenticationToken, string oldPassword, string newPassword);

        /// <summary>
        /// This method logs out the user once it receives the auth token
        /// Required rights:
        /// User with GetToken right
        /// </summary>
        /// <param name="authenticationToken"> represent access token</param>
        void Logout(string authenticationToken);
    }
}
