/*
 * Pairs a user's private key container with their public key container, under JSON names that end
 * in "Container".
 */
namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    public class AccountUserKeys {

        [JsonProperty("privateKeyContainer")]
        public PrivateKeyContainer PrivateKey { get; set; }

        [JsonProperty("publicKeyContainer")]
        public PublicKeyContainer PublicKey { get; set; }
    }
}
