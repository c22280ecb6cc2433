/*
 * Fetches branding data for one customer and product from a fixed API base address. There are two
 * requests: one reads a numeric timestamp, the other downloads a bundle as raw bytes.
 */
namespace ALDEFEN.SecureDataSpace.Client {

    using System.Threading.Tasks;
    using ALDEFEN.SecureDataSpace.Client.Services;

    public class Branding : BaseService, IBranding
    {
        /// <summary>
        /// The customer and product segments are fixed into the base address here, so the two
        /// methods below only supply the last path segment.
        /// </summary>
        public Branding(string uri, string productId, string brandingCustomer): base(new System.Uri(System.IO.Path.Combine(uri, $"api/branding/{brandingCustomer}/{productId}/")))
        {
        }

        #region IBranding

        public async Task<long> GetTimestamp()
        {
            var path = "timestamp";
            return await HttpClientEx.ReadAsAsync<long>(HostUri, path).ConfigureAwait(false);
        }

        public async Task<byte[]> DownloadBrandingBundle()
        {
            var path = "bundle";
            return await HttpClientEx.ReadAsByteArrayAsync(HostUri, path).ConfigureAwait(false);
        }

        #endregion
    }
}
