/*
 * Maps the server's restApiVersion and buildDate JSON fields; both stay strings, so the build date
 * is never parsed.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// The server's software version.
    /// </summary>
    public class SoftwareVersionData
    {
        [JsonProperty("restApiVersion")]
        public string RestApiVersion { get; set; }

        [JsonProperty("buildDate")]
        public string BuildDate { get; set; }
    }
}
