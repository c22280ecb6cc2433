namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// Symmetric key material with every binary field Base64 encoded. Tag is left out of the JSON
    /// when null.
    /// </summary>
    public class CryptoKey {

        #region Json Properties

        /// <summary>
        /// Base64 encoded symmetric key.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Base64 encoded initial vector.
        /// </summary>
        [JsonProperty("iv")]
        public string IV { get; set; }

        /// <summary>
        /// Version information of the algorithm.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Optional
        /// Base64 encoded AES-GCM authentication tag.
        /// </summary>
        [JsonProperty("tag",NullValueHandling=NullValueHandling.Ignore)]
        public string Tag { get; set; }

        #endregion
    }
}
