using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    public class User : BaseService, IUser
    {

        #region Constructores
        #region publics

        public User(string hostUri)
            : this(hostUri, new CancellationToken(), null)
        { }

        public User(string hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, null)
        { }

        public User(string hostUri, IWebProxy proxy)
            : this(hostUri, new CancellationToken(), proxy)
        { }

        public User(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        { }

        public User(Uri hostUri)
            : this(hostUri, new CancellationToken(), null)
        { }

        public User(Uri hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, null)
        { }

        public User(Uri hostUri, IWebProxy proxy)
            : this(hostUri, new CancellationToken(), proxy)
        { }

        public User(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        { }

        #endregion

        #endregion


        /// <summary>
        /// Sends a GET with the token and deserializes the response body into a UserAccount.
        /// </summary>
        public async Task<UserAccount> GetUserAccount(string authenticationToken)
        {
            return await HttpClientEx.ReadAsAsync<UserAccount>(HostUri, ApiRequestUri.User.GetUserAccountInfo, authenticationToken).ConfigureAwait(false);
        }

        public async Task<UserAccount> SetUserAccount(string authenticationToken, UserAccount userAccount)
        {
            // Only these fields are copied into the PUT body; other UserAccount members are not
            // sent.
            var updateUserAccountRequest = new UpdateUserAccountRequest
            {
                AuthMethods = userAccount.AuthMethods,
                EMail = userAccount.EMail,
                Title = userAccount.Title,
                Salutation = userAccount.Salutation,
                FirstName = userAccount.FirstName,
                LastName = userAccount.LastName,
                AcceptEULA = !userAccount.NeedsToAcceptEULA,
            };

            // The response is read back as the updated UserAccount.
            return await HttpClientEx.PutAsJsonAsync<UserAccount, UpdateUserAccountRequest>(HostUri, ApiRequestUri.User.PutUserAccount, authenticationToken, updateUserAccountRequest).ConfigureAwait(false);
        }

        public async Task<CustomerData> GetCustomerInfo(string authenticationToken)
        {
            return await HttpClientEx.ReadAsAsync<CustomerData>(HostUri, ApiRequestUri.User.GetCustomerInfo, authenticationToken).ConfigureAwait(false);
        }

        public async Task<UserKeyPairContainer> GetUserKeys(string authenticationToken)
        {
            return await HttpClientEx.ReadAsAsync<UserKeyPairContainer>(HostUri, ApiRequestUri.User.GetUserKeys, authenticationToken).ConfigureAwait(false);
        }

        public Task SetUserKeys(string authenticationToken, UserKeyPairContainer userKeyPairContainer)
        {
            // The request's task is handed back, so the caller can await it and see a refusal.
            return HttpClientEx.PutAsJsonAsync<UserKeyPairContainer>(HostUri, ApiRequestUri.User.PutUserKeys, authenticationToken, userKeyPairContainer);
        }

        public Task SetPassword(string authenticationToken, string oldPassword, string newPassword)
        {
            // Both passwords go in the JSON body of the PUT, not in the URI.
            var changeUserPasswordRequest = new ChangeUserPasswordRequest
            {
                OldPassword = oldPassword,
                NewPassword = newPassword
            };

            // The request's task is handed back, so the caller can await it and see a refusal.
            return HttpClientEx.PutAsJsonAsync<ChangeUserPasswordRequest>(HostUri, ApiRequestUri.User.PutUserPassword, authenticationToken, changeUserPasswordRequest);
        }

        public void Logout(string authenticationToken)
        {
            // The token is the only argument; no body model is built. The call is not awaited.
            HttpClientEx.PostAsJsonAsync(HostUri, ApiRequestUri.User.PostLogout, authenticationToken);
        }

        /// <summary>
        /// Retrieves the keys of all users of an account. These keys can be used to create encryption keys for files to be
        /// shared publicly with all users in an account (if a user is part of an account).
        /// This method is intended to be called by the account owner only.
        /// </summary>
        /// <returns>Keys for all users of an account</returns>
        public async Task<AccountUserKeys> GetCustomerKeys(string authenticationToken)
        {
            return await HttpClientEx.ReadAsAsync<AccountUserKeys>(HostUri, ApiRequestUri.User.GetAuthenticatedUserKeys, authenticationToken).ConfigureAwait(false);
        }
    }
}
