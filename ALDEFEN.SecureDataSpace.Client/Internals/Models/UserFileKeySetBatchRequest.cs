/*
 * Batch body that wraps several UserFileKeySetRequest entries in an "items" JSON array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class UserFileKeySetBatchRequest
    {
        [JsonProperty("items")]
        internal IEnumerable<UserFileKeySetRequest> Items { get; set; }
    }
}
