using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// Which branding the server's customer uses and where its bundle is served.
    /// </summary>
    public class BrandingInfo
    {
        [JsonProperty("customer")]
        public string Customer { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
