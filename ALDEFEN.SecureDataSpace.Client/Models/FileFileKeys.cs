namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// The JSON name "filekey" is all lowercase; changing its casing would stop it binding on
    /// serialization.
    /// </summary>
    public class FileFileKeys {
        /// <summary>
        /// Id of the file (or null if not requested).
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int? FileId { get; set; }

        /// <summary>
        /// The files's key (or null if not requested).
        /// </summary>
        [JsonProperty("filekey", NullValueHandling = NullValueHandling.Ignore)]
        public FileKey FileKey { get; set; }
    }
}
