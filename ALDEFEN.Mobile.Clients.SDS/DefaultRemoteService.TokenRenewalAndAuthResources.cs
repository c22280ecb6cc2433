using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Services;
using ALDEFEN.SecureDataSpace.Client.Models;
using UserDialogs = Acr.UserDialogs.UserDialogs;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
    /// <summary>
    ///     Default implementation of <see cref="IRemoteService" />.
    /// </summary>
    public partial class DefaultRemoteService : IRemoteService
    {
        /// <summary>
        ///     Renews an expired token with the stored credentials and opens the login page if that is not possible.
        /// </summary>
        public async void CheckTokenExpiration()
        {
            // The flag is a re-entry guard, so a second caller arriving while a renewal is in
            // progress returns at once rather than starting another login or opening the login
            // page twice.
            if (_expired)
                return;

            // Set before the await so that calls made during the renewal see it as already in
            // progress.
            _expired = true;

            // Without saved credentials nothing can be renewed, so the flag stays true and the
            // login page opens.
            if (Settings.RememberUsernameAndPasswordSettings)
            {
                // This method is async void, so an exception would not reach any caller; a failed
                // renewal leaves the flag true and falls through to the login page.
                try
                {
                    Settings.TokenSettings =
                        await
                            GetAuthenticationTokenAsync(Settings.UsernameSettings, Settings.PasswordSettings,
                                Settings.HostUriSettings, Settings.AuthenticationType);
                    // An empty or whitespace token counts as a failed renewal; a valid one clears
                    // the flag, so the next expiry can renew again.
                    _expired = string.IsNullOrWhiteSpace(Settings.TokenSettings);
                }
                catch (Exception)
                {
                }
            }

            // The flag stays true when the login page opens, so later calls return early.
            if (_expired)
                App.OpenLoginPageCommand.Execute(false);
        }

        /// <summary>
        ///     Gets the authentication Resources available.
        /// </summary>
        /// <returns>The authentication resources.</returns>
        /// <param name="uri">URI of the host.</param>
        public async Task<AuthInitResources> GetAuthenticationResources(Uri uri)
        {
            try
            {
                return await new Authentication(uri).GetAuthenticationResources().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                BadRequestException result = null;
                if (e.GetType() == typeof(BadRequestException))
                    result = (BadRequestException) e;
                else if (e.InnerException != null && e.InnerException.GetType() == typeof(BadRequestException))
                    result = (BadRequestException) e.InnerException;

                // Whatever the failure, callers still receive a usable result offering only the
                // "sql" authentication type, so the login screen can always show at least one
                // option.
                return new AuthInitResources
                {
                    AuthTypes = new Dictionary<string, string>
                    {
                        {"sql", "Sql"}
                    }
                };
            }
        }

        /// <summary>
        ///     Gets the authentication Resources available on the current host.
        /// </summary>
        /// <returns>The authentication resources.</returns>
        public async Task<AuthInitResources> GetAuthenticationResources()
        {
            // Uses the current host; failures are handled by the overload that takes a URI.
            return await GetAuthenticationResources(HostUri).ConfigureAwait(false);
        }
    }
}
