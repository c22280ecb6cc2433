using System.Collections.Generic;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    /// <summary>
    /// Copy and move into a room share one path and verb, so Action ("copy" or "move") tells them
    /// apart.
    /// </summary>
    internal class RoomChildrenRequest
    {
        [JsonProperty("action")]
        internal string Action { get; set; }

        [JsonProperty("items")]
        internal IEnumerable<NodeId> Items { get; set; }
    }
}
