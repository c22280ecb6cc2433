using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// Provides information about a newly created file in the upload state.
    /// </summary>
    public class CreateFileUploadResponse
    {
        /// <summary>
        /// Gets or sets the Id of the file currently being uploaded.
        /// </summary>
        [JsonProperty("uploadId")]
        public string UploadId { get; set; }

        /// <summary>
        /// Gets or sets the (S3) file upload token.
        /// </summary>
        [JsonProperty("token", NullValueHandling = NullValueHandling.Ignore)]
        public string UploadToken { get; set; }
    }
}
