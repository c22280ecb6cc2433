namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// Encapsulates requests to reset the password.
    /// </summary>
    class ResetPasswordWithTokenRequest {

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetPasswordWithTokenRequest"/> class.
        /// </summary>
        public ResetPasswordWithTokenRequest() {
        }

        /// <summary>
        /// The new password.
        /// </summary>
        [JsonProperty("password")]
        internal string NewPassword { get; set; }
    }
}
