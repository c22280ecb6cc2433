using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// One way a user may sign in, such as "sql".
    /// </summary>
    public class UserAuthMethod
    {
        [JsonProperty("authId")]
        public string AuthId { get; set; }

        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }
}
