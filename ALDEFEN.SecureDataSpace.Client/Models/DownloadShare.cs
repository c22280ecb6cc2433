using System;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A download share of one node. ShareLink is built by the client from the access key.
    /// </summary>
    public class DownloadShare
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("nodeId")]
        public int? NodeId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("accessKey")]
        public string AccessKey { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("expireAt")]
        public DateTime? ExpireAt { get; set; }

        [JsonProperty("shareLink")]
        public string ShareLink { get; set; }
    }
}
