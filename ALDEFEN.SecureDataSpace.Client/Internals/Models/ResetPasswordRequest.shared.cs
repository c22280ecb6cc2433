using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    /// <summary>
    /// The body for a POST to auth/reset_password. Language selects the language of the email that
    /// is sent.
    /// </summary>
    internal class ResetPasswordRequest
    {
        /// <summary>
        /// Login or email.
        /// </summary>
        [JsonProperty("login")]
        internal string Login { get; set; }

        /// <summary>
        /// Local language the email is sent in.
        /// </summary>
        [JsonProperty("language")]
        internal string Language { get; set; }
    }
}
