using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A room, folder or file. Type holds the lower-case "room", "folder" or "file".
    /// </summary>
    public class Node
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parentId")]
        public int? ParentId { get; set; }

        /// <summary>
        /// The file's extension; null for rooms and folders.
        /// </summary>
        [JsonProperty("fileType")]
        public string FileType { get; set; }

        [JsonProperty("size")]
        public long? Size { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("hash")]
        public string Hash { get; set; }

        [JsonProperty("cntChildren")]
        public int? AmountOfChildren { get; set; }

        [JsonProperty("isEncrypted")]
        public bool? IsEncrypted { get; set; }

        [JsonProperty("children")]
        public List<Node> Children { get; set; }

        /// <summary>
        /// Set by the client when it builds a tree; never sent.
        /// </summary>
        [JsonIgnore]
        public Node Parent { get; set; }
    }
}
