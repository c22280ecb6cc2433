/*
 * Holds client resource tables from JSON as untyped objects, so callers must work out the inner
 * shape of each one.
 */
namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    public class ClientResources {

        #region Json Properties

        /// <summary>
        /// Each property is typed as object, so it takes whatever JSON token Json.NET builds;
        /// NullValueHandling.Ignore leaves out null values.
        /// </summary>
        [JsonProperty("nodeTypes", NullValueHandling = NullValueHandling.Ignore)]
        public object NodeTypes { get; set; }

        [JsonProperty("syslogEventMessages", NullValueHandling = NullValueHandling.Ignore)]
        public object SyslogEventMessages { get; set; }

        [JsonProperty("userRoomPermissions", NullValueHandling = NullValueHandling.Ignore)]
        public object UserRoomPermissions { get; set; }

        [JsonProperty("strings", NullValueHandling = NullValueHandling.Ignore)]
        public object Strings { get; set; }

        #endregion
    }
}
