using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A public key in PEM form with its crypto version.
    /// </summary>
    public class PublicKeyContainer
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("publicKey")]
        public string Key { get; set; }
    }
}
