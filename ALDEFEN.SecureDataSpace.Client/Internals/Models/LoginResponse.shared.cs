namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the response of a login.
    /// </summary>
    internal class LoginResponse
    {
        /// <summary>
        /// Gets/Sets the token
        /// </summary>
        [JsonProperty("token")]
        internal string Token { get; set; }
    }
}
