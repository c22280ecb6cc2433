/*
 * JSON rename body; name is written even when null.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class UpdateRoomRequest
    {
        [JsonProperty("name")]
        internal string Name { get; set; }
    }
}
