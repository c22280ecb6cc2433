/*
 * Group entry with id, name and grant flag. Its grant flag uses the snake_case key "is_granted",
 * and permissions are dropped from output when null.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class RoomGroup
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("is_granted")]
        public bool IsGranted { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("permissions", NullValueHandling = NullValueHandling.Ignore)]
        public RoomPermissions Permissions { get; set; }
    }
}
