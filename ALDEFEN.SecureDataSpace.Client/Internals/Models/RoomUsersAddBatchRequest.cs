/*
 * Batch body holding RoomUsersAddBatchRequestItem entries, each an id with permissions, written
 * under "items".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class RoomUsersAddBatchRequest
    {
        [JsonProperty("items")]
        internal IEnumerable<RoomUsersAddBatchRequestItem> Items { get; set; }
    }
}
