using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// Represents the the user's global permissions.
    /// </summary>
    /// <remarks>The <see cref="UserGlobalPermissions"/> class represents the JSON returned by the permission module unchanged.</remarks>
    public class UserGlobalPermissions
    {
        /// <summary>
        /// Determines whether the user has manage global data space rights.
        /// </summary>
        /// <value><c>true</c> if the user has manage global data space rights; otherwise, <c>false</c>.</value>
        [JsonProperty("manageDataspace")]
        public bool ManageDataspace { get; set; }

        /// <summary>
        /// Determines whether the user has manage global user rights.
        /// </summary>
        /// <value><c>true</c> if the user has manage global user rights; otherwise, <c>false</c>.</value>
        [JsonProperty("manageUsers")]
        public bool ManageUsers { get; set; }

        /// <summary>
        /// Determines whether the user has manage global setting rights.
        /// </summary>
        /// <value><c>true</c> if the user has manage global setting rights; otherwise, <c>false</c>.</value>
        [JsonProperty("manageSettings")]
        public bool ManageSettings { get; set; }

        /// <summary>
        /// Determines whether the user has manage global authentication rights.
        /// </summary>
        /// <value><c>true</c> if the user has manage global authentication rights; otherwise, <c>false</c>.</value>
        [JsonProperty("manageAuthSettings")]
        public bool ManageAuthSettings { get; set; }

        /// <summary>
        /// Determines whether the user has manage global log rights.
        /// </summary>
        /// <value><c>true</c> if the user has manage global log rights; otherwise, <c>false</c>.</value>
        [JsonProperty("manageSyslog")]
        public bool ManageSyslog { get; set; }
    }
}
