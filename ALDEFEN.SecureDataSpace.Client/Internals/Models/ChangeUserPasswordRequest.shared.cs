/*
 * Request body holding the current and replacement password, serialized with Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class ChangeUserPasswordRequest
    {
        [JsonProperty("oldPassword")]
        internal string OldPassword { get; set; }
        [JsonProperty("newPassword")]
        internal string NewPassword { get; set; }
    }
}
