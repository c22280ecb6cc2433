using System;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    /// <summary>
    /// Implementation for method related to the authentication handling.
    /// </summary>
    /// <seealso cref="ALDEFEN.SecureDataSpace.Client.Contracts.Services.IAuthentication" />
    public class Authentication : BaseService, IAuthentication
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        public Authentication(string hostUri)
            : this(hostUri, default(CancellationToken), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="cancellationToken">The cancellation token to observers some custom cancellation source.</param>
        public Authentication(string hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="proxy"><see cref="IWebProxy" /> to access a WebService.</param>
        public Authentication(string hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="cancellationToken">The cancellation token to observers some custom cancellation source.</param>
        /// <param name="proxy"><see cref="IWebProxy" /> to access a WebService.</param>
        public Authentication(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        public Authentication(Uri hostUri)
            : this(hostUri, default(CancellationToken), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="cancellationToken">The cancellation token to observers some custom cancellation source.</param>
        public Authentication(Uri hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="proxy"><see cref="IWebProxy" /> to access a WebService.</param>
        public Authentication(Uri hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="hostUri">Base <see cref="Uri" /> to the Secure Data Space Service API.</param>
        /// <param name="cancellationToken">The cancellation token to observers some custom cancellation source.</param>
        /// <param name="proxy"><see cref="IWebProxy" /> to access a WebService.</param>
        public Authentication(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        /// Request a new authentication token for authentication.
        /// </summary>
        /// <param name="userName">The user login name (usually an email address).</param>
        /// <param name="password">The user password.</param>
        /// <param name="language">The <see cref="ApiLanguage" /> for localized resources or default language if not specified.</param>
        /// <param name="authType">The <see cref="ApiAuthenticationMethod" /> authitication method for authentication.</param>
        /// <param name="token">The one time password.</param>
        /// <returns>
        /// Asynchronous operation. The value of the result contains the authentication token or <see langword="null" /> on authentication failure.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if required parameters are not set.</exception>
        public async Task<string> GetAuthenticationToken(string userName, string password, string language, [Optional] string authType, [Optional] string token)
        {
            // A null, empty or whitespace-only language is replaced with "de", so the login
            // request always carries a language value even when the caller passes none.
            if (string.IsNullOrWhiteSpace(language))
            {
                language = "de";
            }

            // When no authentication method is given, "sql" is sent, so a call with only user
            // name, password and language always names a method.
            if (string.IsNullOrWhiteSpace(authType))
            {
                authType = "sql";
            }

            var path = ApiRequestUri.Auth.Login;
            var data = new LoginRequest
            {
                UserName = userName,
                Password = password,
                Token = token,
                Language = language,
                AuthType = authType,
            };

            // The third argument is null because this request is what obtains a token, so there is
            // nothing to send alongside it. ConfigureAwait(false) lets the continuation run
            // without the caller's synchronization context. This keeps a UI caller that blocks on
            // the task from deadlocking.
            var response = await HttpClientEx.PostAsJsonAsync<LoginResponse, LoginRequest>(HostUri, path, null, data).ConfigureAwait(false);
            // Only the token is taken from the login response, and any other fields it carries are
            // dropped.
            return response.Token;
        }

        /// <summary>
        /// Request a password reset token.
        /// </summary>
        /// <param name="userName">The user login name (usually an email address).</param>
        /// <param name="language">The <see cref="ApiLanguage" /> for localized resources.</param>
        /// <returns>
        /// Asynchronous operation.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if required parameters are not set.</exception>
        public async Task RequestPasswordReset(string userName, string language)
        {
            var path = ApiRequestUri.Auth.RequestPasswordReset;
            var data = new ResetPasswordRequest
            {
                Login = userName,
                Language = language,
            };

            // No response body is read. Completion of the task is the only outcome, and an error
            // response reaches the caller only through whatever the helper throws.
            await HttpClientEx.PostAsJsonAsync(HostUri, path, null, data).ConfigureAwait(false);
        }

        /// <summary>
        /// Validate a password reset token.
        /// </summary>
        /// <param name="authenticationToken">The password reset token.</param>
        /// <returns>
        /// Asynchronous operation with result of <see cref="ResetPasswordTokenValidateResponse" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if required parameters are not set.</exception>
        public async Task<ResetPasswordTokenValidateResponse> ValidateToken(string authenticationToken)
        {
            // The reset token is inserted into the request path by the format placeholder, not
            // sent in a body. A null token formats as an empty string here, so this line alone
            // does not reject it.
            var path = string.Format(ApiRequestUri.Auth.ValidateToken, authenticationToken);
            return await HttpClientEx.ReadAsAsync<ResetPasswordTokenValidateResponse>(HostUri, path).ConfigureAwait(false);
        }

        /// <summary>
        /// Reset the password with password reset token.
        /// </summary>
        /// <param name="authenticationToken">The password reset token.</param>
        /// <param name="password">The new password.</param>
        /// <returns>
        /// Asynchronous operation.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if required parameters are not set.</exception>
        public async Task PasswordReset(string authenticationToken, string password)
        {
            // As with validation, the token goes into the path, and only the new password travels
            // in the JSON body. The two values must stay in these separate places.
            var path = string.Format(ApiRequestUri.Auth.PasswordReset, authenticationToken);
            var data = new ResetPasswordWithTokenRequest
            {
                NewPassword = password,
            };

            // The reset is sent with PUT, not POST. Changing the verb would target a different
            // operation on the same path.
            await HttpClientEx.PutAsJsonAsync(HostUri, path, null, data).ConfigureAwait(false);
        }

        /// <summary>
        /// Try to access the service to validate if the service is reachable.
        /// </summary>
        /// <returns>
        /// Asynchronous operation. The value of the result contains <value>true</value> if the service is reachable, otherwise <value>false</value>.
        /// </returns>
        /// <exception cref="ALDEFEN.SecureDataSpace.Client.Exceptions.HttpClientException">If there is a connection error or the service is not accessible.</exception>
        public async Task<bool> IsServiceReachable()
        {
            var path = ApiRequestUri.Auth.IsServiceReachable;
            var response = await HttpClientEx.ReadAsStringAsync(HostUri, path).ConfigureAwait(false);
            // Only a body that begins with "OK" counts as reachable. This is a prefix test, so
            // trailing text such as a newline still passes. Any other body returns false, while
            // connection failures surface as exceptions from the read rather than as false.
            return response.StartsWith("OK");
        }

        /// <summary>
        /// Gets the authentication resources like the authentication methods.
        /// </summary>
        /// <returns>
        /// Asynchronous operation. The value of the result contains <see cref="AuthInitResources" />.
        /// </returns>
        /// <exception cref="ALDEFEN.SecureDataSpace.Client.Exceptions.HttpClientException">If there is a connection error or the service is not accessible.</exception>
        public async Task<AuthInitResources> GetAuthenticationResources()
        {
            var path = ApiRequestUri.Auth.AuthenticationResources;
            // The response is deserialized straight into the resources model. Sign-in methods
            // listed there are candidates for the authType passed to GetAuthenticationToken.
            return await HttpClientEx.ReadAsAsync<AuthInitResources>(HostUri, path).ConfigureAwait(false);
        }
    }
}
