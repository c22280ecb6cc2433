/*
 * Encryption toggle body. The optional rescue-key flag and the rescue key pair are left out of the
 * JSON when null; isEncrypted is always written.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class EncryptRoomRequest
    {
        [JsonProperty("isEncrypted")]
        public bool IsEncrypted { get; set; }

        [JsonProperty("useDataSpaceRescueKey", NullValueHandling = NullValueHandling.Ignore)]
        public bool? UseDataSpaceRescueKey { get; set; }

        [JsonProperty("dataRoomRescueKey", NullValueHandling = NullValueHandling.Ignore)]
        public UserKeyPairContainer DataRoomRescueKey { get; set; }
    }
}
