/*
 * Batch body holding RoomGroupsAddBatchRequestItem entries, each an id with permissions, written
 * under "items".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class RoomGroupsAddBatchRequest
    {
        [JsonProperty("items")]
        internal IEnumerable<RoomGroupsAddBatchRequestItem> Items { get; set; }
    }
}
