/*
 * Supplies derived services with a host address and their own HttpClientEx, created once in the
 * constructor and read-only afterwards. Every overload chains to one of two full constructors. The
 * string overloads parse the address into a new Uri, while the Uri overloads store the given
 * instance.
 */
using System;
using System.Net;
using System.Threading;
using ALDEFEN.SecureDataSpace.Client.Internals.Services;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
	/// <summary>
	/// Base class for all services.
	/// </summary>
	public class BaseService
	{
		internal readonly Uri HostUri;
		internal readonly HttpClientEx HttpClientEx;

		/// <summary>
		/// A new CancellationToken is equivalent to CancellationToken.None and never signals
		/// cancellation.
		/// </summary>
		protected BaseService(string hostUri)
			: this(hostUri, new CancellationToken(), null)
		{ }

		protected BaseService(string hostUri, CancellationToken cancellationToken)
			: this(hostUri, cancellationToken, null)
		{ }

		protected BaseService(string hostUri, IWebProxy proxy)
			: this(hostUri, new CancellationToken(), proxy)
		{ }

		protected BaseService(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
		{
			// Throws at construction if the string is null or not an absolute URI.
			HostUri = new Uri(hostUri);

			this.HttpClientEx = new HttpClientEx()
			{
				Proxy = proxy,
				CancellationToken = cancellationToken
			};
		}

		protected BaseService(Uri hostUri)
			: this(hostUri, new CancellationToken(), null)
		{ }

		protected BaseService(Uri hostUri, CancellationToken cancellationToken)
			: this(hostUri, cancellationToken, null)
		{ }

		protected BaseService(Uri hostUri, IWebProxy proxy)
			: this(hostUri, new CancellationToken(), proxy)
		{ }

		protected BaseService(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
		{
			// Stored without checks, so a null Uri is accepted here.
			this.HostUri = hostUri;

			this.HttpClientEx = new HttpClientEx()
			{
				CancellationToken = cancellationToken,
				Proxy = proxy
			};
		}
	}
}
