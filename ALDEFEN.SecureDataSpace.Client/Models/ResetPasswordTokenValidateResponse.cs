namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// Resets the password reset token validate response.
    /// </summary>
    public class ResetPasswordTokenValidateResponse {

        /// <summary>
        /// Title of the user (like "Dr.").
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Salutation of the user.
        /// </summary>
        [JsonProperty ("salutation")]
        internal string Salutation { get; set; }

        /// <summary>
        /// First name of the user.
        /// </summary>
        [JsonProperty ("firstName")]
        internal string FirstName{ get; set; }

        /// <summary>
        /// Last name of the user.
        /// </summary>
        [JsonProperty ("lastName")]
        internal string LastName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="ResetPasswordTokenValidateResponse"/> allow system global weak password.
        /// </summary>
        /// <value><c>true</c> if allow system global weak password; otherwise, <c>false</c>.</value>
        [JsonProperty("allowSystemGlobalWeakPassword",NullValueHandling=NullValueHandling.Ignore)]
        internal bool? AllowSystemGlobalWeakPassword { get; set; }
    }
}
