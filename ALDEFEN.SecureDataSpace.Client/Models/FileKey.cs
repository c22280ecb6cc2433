namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// A file's key. Version tells the mode apart: with "2" (GCM) the Tag must be present, while
    /// with "1" (CBC) it may be null and is then omitted.
    /// </summary>
    public class FileKey {

        #region Json Properties

        /// <summary>
        /// Base64 encoded encryption key.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Base64 encoded initial vector.
        /// </summary>
        [JsonProperty("iv")]
        public string InitialVector { get; set; }

        /// <summary>
        /// Version information.
        /// For example (CBC): 1
        /// For example (GCM): 2
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Optional (required for GCM)
        /// Base64 encoded AES-GCM authentication tag.
        /// </summary>
        [JsonProperty("tag",NullValueHandling=NullValueHandling.Ignore)]
        public string Tag { get; set; }

        #endregion
    }
}
