using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A password-encrypted private key in PEM form with its crypto version.
    /// </summary>
    public class PrivateKeyContainer
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("privateKey")]
        public string Key { get; set; }
    }
}
