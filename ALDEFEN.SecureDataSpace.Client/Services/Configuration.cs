/*
 * Client for reading and writing two groups of server settings, authentication and system, each
 * held as string key/value pairs. Every call first rejects a blank token, then takes its path from
 * ApiRequestUri.Configuration and calls HttpClientEx against the HostUri that BaseService holds.
 * Reads parse a ConfigOptionList and flatten its items into a dictionary. Writes copy the
 * dictionary into a ConfigOptionList and send it with PutAsJsonAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    public class Configuration : BaseService, IConfiguration
    {
        /// <summary>
        /// The shorter overloads fill in an empty CancellationToken and a null proxy. Only the two
        /// three-argument constructors reach BaseService.
        /// </summary>
        public Configuration(string hostUri)
                : this(hostUri, default(CancellationToken), null)
        {
        }

        public Configuration(string hostUri, CancellationToken cancellationToken)
                : this(hostUri, cancellationToken, null)
        {
        }

        public Configuration(string hostUri, IWebProxy proxy)
                : this(hostUri, default(CancellationToken), proxy)
        {
        }

        public Configuration(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
                : base(hostUri, cancellationToken, proxy)
        {
        }

        public Configuration(Uri hostUri)
            : this(hostUri, default(CancellationToken), null)
        {
        }

        public Configuration(Uri hostUri, CancellationToken cancellationToken)
                : this(hostUri, cancellationToken, null)
        {
        }

        public Configuration(Uri hostUri, IWebProxy proxy)
                : this(hostUri, default(CancellationToken), proxy)
        {
        }

        public Configuration(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
                : base(hostUri, cancellationToken, proxy)
        {
        }

        /// <summary>
        /// Returns a new dictionary keyed by option name, built from the server's item list.
        /// </summary>
        public async Task<Dictionary<string, string>> GetAuthSettings(string authenticationToken)
        {
            // Empty or whitespace tokens are rejected just like null, and all of them raise
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            string path = ApiRequestUri.Configuration.GetAuthSettings;

            ConfigOptionList config = await HttpClientEx.ReadAsAsync<ConfigOptionList>(HostUri, path, authenticationToken).ConfigureAwait(false);

            // If the response repeats a key, ToDictionary throws ArgumentException. For example,
            // items [{key:"a",value:"1"}] become {a:"1"}.
            return config.Items.ToDictionary(entry => entry.Key, entry => entry.Value);
        }

        public async Task SetAuthSettings(string authenticationToken, Dictionary<string, string> authenticationSettings)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            // An empty dictionary is refused too, so a PUT with no items is never sent.
            if (authenticationSettings == null || !authenticationSettings.Any())
            {
                throw new ArgumentNullException("authenticationSettings");
            }

            string path = ApiRequestUri.Configuration.SetAuthSettings;

            // The pairs are copied into a Collection to fit ConfigOptionList's ICollection
            // property. The item converter then writes each pair as an object with camel-cased key
            // and value names.
            var items = new Collection<KeyValuePair<string, string>>();

            foreach (var entry in authenticationSettings)
            {
                items.Add(entry);
            }

            ConfigOptionList config = new ConfigOptionList();

            config.Items = items;

            // Any value that PutAsJsonAsync returns is discarded, so finishing the awaited call is
            // the method's only result.
            await HttpClientEx.PutAsJsonAsync(HostUri, path, authenticationToken, config).ConfigureAwait(false);

            return;
        }

        /// <summary>
        /// Same flow as GetAuthSettings but on the system-settings path, so a duplicate key in the
        /// response also throws here.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSystemSettings(string authenticationToken)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            string path = ApiRequestUri.Configuration.GetSystemSettings;

            ConfigOptionList config = await HttpClientEx.ReadAsAsync<ConfigOptionList>(HostUri, path, authenticationToken).ConfigureAwait(false);

            return config.Items.ToDictionary(entry => entry.Key, entry => entry.Value);
        }

        /// <summary>
        /// Mirrors SetAuthSettings. A blank token, or null or empty settings, throws
        /// ArgumentNullException before any request body is built.
        /// </summary>
        public async Task SetSystemSettings(string authenticationToken, Dictionary<string, string> systemSettings)
        {
            if (string.IsNullOrWhiteSpace(authenticationToken))
            {
                throw new ArgumentNullException("authenticationToken");
            }

            if (systemSettings == null || !systemSettings.Any())
            {
                throw new ArgumentNullException("systemSettings");
            }

            string path = ApiRequestUri.Configuration.SetSystemSettings;

            var items = new Collection<KeyValuePair<string, string>>();

            foreach (var entry in systemSettings)
            {
                items.Add(entry);
            }

            ConfigOptionList config = new ConfigOptionList();

            config.Items = items;

            await HttpClientEx.PutAsJsonAsync(HostUri, path, authenticationToken, config).ConfigureAwait(false);

            return;
        }
    }
}
