/*
 * Calls the two public endpoints through the HttpClientEx and HostUri that BaseService provides.
 * The constructors chain exactly as in the other services, defaulting to CancellationToken.None
 * and no proxy.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    /// <summary>
    ///     Public API: the customer's branding information and the server's software version.
    /// </summary>
    public class Public : BaseService, IPublic
    {
        public Public(string hostUri) : this(hostUri, CancellationToken.None) { }

        public Public(string hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public Public(string hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy) { }

        public Public(string hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        public Public(Uri hostUri) : this(hostUri, CancellationToken.None) { }

        public Public(Uri hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null) { }

        public Public(Uri hostUri, IWebProxy proxy) : this(hostUri, CancellationToken.None, proxy) { }

        public Public(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy) { }

        /// <summary>
        /// There is no token check here: a null or empty token simply sends no auth header, and any
        /// other token is sent as given.
        /// </summary>
        public Task<BrandingInfo> GetBrandingInfo(string authenticationToken)
        {
            return HttpClientEx.ReadAsAsync<BrandingInfo>(HostUri, ApiRequestUri.Public.GetBrandingInfo, authenticationToken);
        }

        /// <summary>
        /// Never sends a token; a failure still surfaces as BadRequestException from HttpClientEx.
        /// </summary>
        public Task<SoftwareVersionData> GetSoftwareVersionInfo()
        {
            return HttpClientEx.ReadAsAsync<SoftwareVersionData>(HostUri, ApiRequestUri.Public.GetSoftwareVersionInfo);
        }
    }
}
