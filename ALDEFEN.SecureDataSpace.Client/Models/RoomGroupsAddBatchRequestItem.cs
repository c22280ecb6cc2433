/*
 * Batch item that pairs an integer id with the permissions to give it.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class RoomGroupsAddBatchRequestItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("permissions")]
        public RoomPermissions Permissions { get; set; }
    }
}
