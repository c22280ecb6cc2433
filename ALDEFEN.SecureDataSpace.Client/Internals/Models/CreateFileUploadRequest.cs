/*
 * Defines the JSON body that starts a file upload. Json.NET writes these internal properties
 * because each carries JsonProperty. Size, expiration and notes are left out when null, while
 * parentId, name and classification are always written.
 */
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class CreateFileUploadRequest
    {
        [JsonProperty("parentId")]
        internal int ParentId { get; set; }
        [JsonProperty("name")]
        internal string Name { get; set; }
        [JsonProperty("size", NullValueHandling = NullValueHandling.Ignore)]
        internal long? Size { get; set; }
        [JsonProperty("expiration", NullValueHandling = NullValueHandling.Ignore)]
        internal Expiration Expiration { get; set; }
        /// <summary>
        /// Non-nullable here, so its default value is sent even when never set.
        /// </summary>
        [JsonProperty("classification")]
        internal Classification Classification { get; set; }
        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        internal string Notes { get; set; }
    }
}
