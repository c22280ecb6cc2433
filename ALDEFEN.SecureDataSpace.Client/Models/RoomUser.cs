/*
 * User entry with id, grant flag, login, email and display name. Permissions and the public key
 * container are optional and are skipped when serialized as null.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class RoomUser
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Snake_case "is_granted", unlike the camelCase keys around it, so keep this name exactly
        /// as it is.
        /// </summary>
        [JsonProperty("is_granted")]
        public bool IsGranted { get; set; }

        /// <summary>
        /// The JSON key is "login" even though the property is LoginName.
        /// </summary>
        [JsonProperty("login")]
        public string LoginName { get; set; }

        [JsonProperty("email")]
        public string EMail { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("permissions", NullValueHandling = NullValueHandling.Ignore)]
        public RoomPermissions Permissions { get; set; }

        [JsonProperty("publicKeyContainer", NullValueHandling = NullValueHandling.Ignore)]
        public PublicKeyContainer PublicKeyContainer { get; set; }
    }
}
