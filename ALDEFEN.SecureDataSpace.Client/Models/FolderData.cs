using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A folder as the server returns it after creating, renaming or reading it.
    /// </summary>
    public class FolderData
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("parentId")]
        public int? ParentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
