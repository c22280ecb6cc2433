namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using ALDEFEN.SecureDataSpace.Client.Models;

    /// <summary>
    /// Used for user self-service update calls.
    /// </summary>
    class UpdateUserAccountRequest {
        /// <summary>
        /// Authentication methods.
        /// Pass array of authentication methods other than OpenID, which is used
        /// for authentication (and can't be changed).
        /// </summary>
        [JsonProperty ("authMethods")]
        internal IEnumerable<UserAuthMethod> AuthMethods { get; set; }

        /// <summary>
        /// Email of the user.
        /// </summary>
        [JsonProperty ("email", NullValueHandling = NullValueHandling.Ignore)]
        internal string EMail { get; set; }

        /// <summary>
        /// Title of the user (like "Dr.").
        /// </summary>
        [JsonProperty ("title", NullValueHandling = NullValueHandling.Ignore)]
        internal string Title { get; set; }

        /// <summary>
        /// Salutation of the user.
        /// </summary>
        [JsonProperty ("salutation")]
        internal string Salutation { get; set; }

        /// <summary>
        /// First name of the user.
        /// </summary>
        [JsonProperty ("firstName")]
        internal string FirstName { get; set; }

        /// <summary>
        /// Last name of the user.
        /// </summary>
        [JsonProperty ("lastName")]
        internal string LastName { get; set; }

        /// <summary>
        /// Only allowed with OpenID authentication.
        /// </summary>
        [JsonProperty ("acceptEULA", NullValueHandling = NullValueHandling.Ignore)]
        internal bool? AcceptEULA { get; set; }
    }
}
