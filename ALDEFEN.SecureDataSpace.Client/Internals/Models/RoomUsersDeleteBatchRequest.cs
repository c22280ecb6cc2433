/*
 * Batch body that lists integer ids to delete, written as an "ids" array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class RoomUsersDeleteBatchRequest
    {
        [JsonProperty("ids")]
        internal IEnumerable<int> Ids { get; set; }
    }
}
