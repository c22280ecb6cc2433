using System;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// One entry of the server's event log.
    /// </summary>
    public class SyslogEvent
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("time")]
        public DateTime? Time { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
