using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// What the login page may offer before sign-in: auth method ids and their display names.
    /// </summary>
    public class AuthInitResources
    {
        [JsonProperty("authTypes")]
        public Dictionary<string, string> AuthTypes { get; set; }
    }
}
