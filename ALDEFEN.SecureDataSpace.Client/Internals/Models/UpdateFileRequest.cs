/*
 * Defines the JSON body for a file update. Every property is omitted when null, so the body
 * carries only the fields a caller sets. Classification is nullable here, so leaving it unset
 * omits it.
 */
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class UpdateFileRequest
    {
        [JsonProperty("name",  NullValueHandling = NullValueHandling.Ignore)]
        internal string Name { get; set; }

        [JsonProperty("expiration",  NullValueHandling = NullValueHandling.Ignore)]
        internal Expiration Expiration { get; set; }

        [JsonProperty("classification",  NullValueHandling = NullValueHandling.Ignore)]
        internal Classification? Classification { get; set; }

        [JsonProperty("notes",  NullValueHandling = NullValueHandling.Ignore)]
        internal string Notes { get; set; }
    }
}
