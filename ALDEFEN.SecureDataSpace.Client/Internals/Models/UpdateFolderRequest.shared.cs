/*
 * Request body carrying only a new name, serialized with Newtonsoft.Json as the "name" field.
 */
namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Enums;

    internal class UpdateFolderRequest
    {
        /// <summary>
        /// Gets/Sets the name.
        /// </summary>
        [JsonProperty("name")]
        internal string Name { get; set; }
    }
}
