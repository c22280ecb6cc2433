/*
 * Maps the account JSON the server returns onto properties named through JsonProperty, so the C#
 * names can differ, e.g. email becomes EMail. The nullable fields come out null when the JSON
 * lacks them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// The signed-in user's account, with the steps a first login still asks for.
    /// </summary>
    public class UserAccount
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string EMail { get; set; }

        [JsonProperty("authMethods")]
        public IEnumerable<UserAuthMethod> AuthMethods { get; set; }

        [JsonProperty("needsToAcceptEULA")]
        public bool? NeedsToAcceptEULA { get; set; }

        /// <summary>
        /// Unlike the other two flags this is a plain bool, so a response without the field reads
        /// as false, not null.
        /// </summary>
        [JsonProperty("needsToChangePassword")]
        public bool NeedsToChangePassword { get; set; }

        [JsonProperty("needsToChangeUserName")]
        public bool? NeedsToChangeUserName { get; set; }
    }
}
