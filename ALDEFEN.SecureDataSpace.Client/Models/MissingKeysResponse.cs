/*
 * Models a response about missing keys: the requested range, a list of user-id and file-id pairs,
 * and lists of user public keys and file keys, each tied to an id.
 */
namespace ALDEFEN.SecureDataSpace.Client.Models {
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class MissingKeysResponse {
        /// <summary>
        /// Requested range of missing keys.
        /// </summary>
        [JsonProperty("range", NullValueHandling = NullValueHandling.Ignore)]
        public Range Range { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<UserIdFileIdItem> Items { get; set; }

        /// <summary>
        /// Any of these lists that is absent from the JSON stays null, so callers must check for
        /// null before enumerating it.
        /// </summary>
        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<UserUserPublicKey> Users { get; set; }

        [JsonProperty("files", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<FileFileKeys> Files { get; set; }
    }
}
