using System;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// What the app keeps of an uploaded or edited file; Status carries an upload error.
    /// </summary>
    public class FileData
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("parentId")]
        public int? ParentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("expireAt")]
        public DateTime? Expiration { get; set; }

        [JsonProperty("classification")]
        public Classification? Classification { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("cryptoProtectedRoom")]
        public int? CryptoProtectedRoom { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
