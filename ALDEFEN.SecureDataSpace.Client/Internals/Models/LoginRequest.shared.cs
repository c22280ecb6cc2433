namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Only Token is left out of the JSON when it is null. UserName, Password, Language and
    /// AuthType are always sent, so when any of them is unset it is serialized as an explicit null.
    /// </summary>
    internal class LoginRequest
    {
        /// <summary>
        /// Gets/Sets the user name.
        /// </summary>
        [JsonProperty("login")]
        internal string UserName { get; set; }

        /// <summary>
        /// Gets/Sets the password.
        /// </summary>
        [JsonProperty("password")]
        internal string Password { get; set; }

        /// <summary>
        /// Gets/Sets the token
        /// </summary>
        [JsonProperty("token", NullValueHandling = NullValueHandling.Ignore)]
        internal string Token { get; set; }

        /// <summary>
        /// Gets/Sets the preferred language (e.g. "en-US", "de-DE")
        /// </summary>
        [JsonProperty("language")]
        internal string Language { get; set; }

        /// <summary>
        /// Gets/Sets the auth type (e.g. ALDEFEN Cloud, SAML2 (Shibboleth))
        /// </summary>
        [JsonProperty("authType")]
        internal string AuthType { get; set; }
    }
}
