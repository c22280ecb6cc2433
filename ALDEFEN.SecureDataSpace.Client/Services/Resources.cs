/*
 * Provides a resources service at a host address. Its constructor overloads take a string or a Uri
 * host and fill in no cancellation token and no proxy before calling the base service. Its only
 * operation, fetching client resources with an authentication token, throws
 * NotImplementedException on every call.
 */
namespace ALDEFEN.SecureDataSpace.Client.Services {
    using Contracts.Services;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;
    using System.Net.Http;

    public class Resources : BaseService, IResources {

		public Resources (string hostUri)
			: this (hostUri, CancellationToken.None, null) {
		}

		public Resources (string hostUri, CancellationToken cancellationToken)
			: this (hostUri, cancellationToken, null) {
		}

		public Resources (string hostUri, IWebProxy proxy)
			: this (hostUri, CancellationToken.None, proxy) {
		}

		/// <summary>
		/// The shorter string overloads all end here; the chained ones pass CancellationToken.None
		/// and a null proxy.
		/// </summary>
		public Resources (string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
			: base (hostUri, cancellationToken, proxy)
		{
		}

		public Resources (System.Uri hostUri)
			: this (hostUri, CancellationToken.None, null) {
		}

		public Resources (System.Uri hostUri, CancellationToken cancellationToken)
			: this (hostUri, cancellationToken, null) {
		}

		public Resources (System.Uri hostUri, IWebProxy proxy)
			: this (hostUri, CancellationToken.None, proxy) {
		}

		public Resources (System.Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
			: base (hostUri, cancellationToken, proxy)
		{
		}

        #region IResources

        /// <summary>
        /// The method is async and has no await, so the exception reaches the caller through the
        /// returned faulted task, not synchronously.
        /// </summary>
        public async Task<ClientResources> GetResources(string authenticationToken) {
            throw new System.NotImplementedException("BACKEND API NOT IMPLEMENTED");
        }

        #endregion
	}
}
