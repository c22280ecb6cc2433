/*
 * Pairs a private key container with a public one. Neither ignores nulls, so a missing container
 * is written as JSON null.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class UserKeyPairContainer
    {
        [JsonProperty("privateKeyContainer")]
        public PrivateKeyContainer PrivateKeyContainer { get; set; }

        [JsonProperty("publicKeyContainer")]
        public PublicKeyContainer PublicKeyContainer { get; set; }
    }
}
