/*
 * Reports the key state for the user, the room and the data space as plain strings, mapped from
 * snake_case JSON names.
 */
namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    public class EncryptionInfo {

        #region Json Properties

        [JsonProperty("userkey_state")]
        public string UserKeyState { get; set; }

        [JsonProperty("roomkey_state")]
        public string RoomKeyState { get; set; }

        [JsonProperty("dataspacekey_state")]
        public string DataSpaceKeyState { get; set; }

        #endregion
    }
}
