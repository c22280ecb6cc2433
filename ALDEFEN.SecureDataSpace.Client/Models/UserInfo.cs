using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// Represents the minimum user information. 
    /// </summary>
    /// <remarks>To get user information like emails and groups the <see cref="Users.User"/> must be used.</remarks>
    public class UserInfo
    {
        /// <summary>
        /// Gets the a user identification number.
        /// </summary>
        /// <value>The user identification number.</value>
        [JsonProperty("id")]
        public int UserId { get; set; }

        /// <summary>
        /// Gets the a name of the user to show in the user interface.
        /// </summary>
        /// <value>The name of the user to show in the user interface.</value>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }
}
