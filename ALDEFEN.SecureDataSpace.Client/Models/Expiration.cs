using System;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// When a node or share expires; with EnableExpiration false it never does.
    /// </summary>
    public class Expiration
    {
        [JsonProperty("enableExpiration")]
        public bool EnableExpiration { get; set; }

        [JsonProperty("expireAt")]
        public DateTime? ExpireAt { get; set; }
    }
}
