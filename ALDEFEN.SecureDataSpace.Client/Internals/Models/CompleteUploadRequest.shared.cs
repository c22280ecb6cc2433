/*
 * Upload-completion request body with a resolution strategy, file name and file key;
 * Newtonsoft.Json leaves each of the three out of the JSON while it is null.
 */
namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Models;

    internal class CompleteUploadRequest
    {
        [JsonProperty("resolutionStrategy", NullValueHandling = NullValueHandling.Ignore)]
        public string ResolutionStrategy { get; set; }

        [JsonProperty("fileName",NullValueHandling =NullValueHandling.Ignore)]
        public string FileName { get; set; }

        [JsonProperty("filekey", NullValueHandling = NullValueHandling.Ignore)]
        public FileKey FileKey { get; set; }
    }
}
