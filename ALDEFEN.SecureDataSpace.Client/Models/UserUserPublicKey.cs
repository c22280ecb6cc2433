namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// Both members are null when not requested, so callers must check before use.
    /// </summary>
    public class UserUserPublicKey {
        /// <summary>
        /// Id of the user (or null if not requested).
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int? UserId { get; set; }

        /// <summary>
        /// The user's public key (or null if not requested).
        /// </summary>
        [JsonProperty("publicKeyContainer", NullValueHandling = NullValueHandling.Ignore)]
        public PublicKeyContainer PublicKeyContainer { get; set; }
    }
}
