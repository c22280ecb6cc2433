namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Enums;

    /// <summary>
    /// ParentId is a plain int, not nullable. The value 0 is therefore always serialized, and is
    /// never omitted the way a missing parent would be.
    /// </summary>
    internal class CreateFolderRequest
    {
        /// <summary>
        /// Gets/Sets the parent id, e.g. parentId (if not present, the node is created in the users home folder)
        /// </summary>
        [JsonProperty("parentId")]
        internal int ParentId { get; set; }

        /// <summary>
        /// Gets/Sets the folder name, e.g. name of "ParentId"
        /// </summary>
        [JsonProperty("name")]
        internal string Name { get; set; }
    }
}
