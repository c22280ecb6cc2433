using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// Paging of a list, or the bytes of a chunk: Offset and Limit, with Total the whole count.
    /// </summary>
    public class Range
    {
        [JsonProperty("offset")]
        public long? Offset { get; set; }

        [JsonProperty("limit")]
        public long? Limit { get; set; }

        [JsonProperty("total")]
        public long? Total { get; set; }
    }
}
