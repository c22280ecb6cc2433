using System.Collections.Generic;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Enums;
    using System.Collections.Generic;

    /// <summary>
    /// ParentId is omitted from the JSON when it is null. AdminIds has no such setting, so a null
    /// list is sent as an explicit JSON null rather than being left out.
    /// </summary>
    internal class CreateRoomRequest
    {
        /// <summary>
        /// Gets/Sets the ParentId (if not present, the node is created in the users home folder).
        /// </summary>
        [JsonProperty("parentId", NullValueHandling = NullValueHandling.Ignore)]
        internal int? ParentId { get; set; }

        /// <summary>
        /// Gets/Sets the folder name, e.g. name of "ParentId".
        /// </summary>
        [JsonProperty("name")]
        internal string Name { get; set; }

        /// <summary>
        /// Gets/Sets the optional wrapped list of user ids to be room admins
        /// </summary>
        [JsonProperty("adminIds")]
        internal IEnumerable<int> AdminIds { get; set; }
    }
}
