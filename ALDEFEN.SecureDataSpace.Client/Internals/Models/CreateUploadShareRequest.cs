namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Models;

    /// <summary>
    /// Request body for creating an upload share. Password carries no Ignore setting, so a null
    /// password is serialized as an explicit JSON null.
    /// </summary>
    class CreateUploadShareRequest {

        /// <summary>
        /// Id of the target room.
        /// </summary>
        [JsonProperty ("targetId")]
        internal int TargetId { get; set; }

        /// <summary>
        /// Human readable name of the share.
        /// </summary>
        [JsonProperty ("name")]
        internal string Name { get; set; }

        /// <summary>
        /// Max amount of files that can be uploaded.
        /// </summary>
        [JsonProperty ("maxSlots", NullValueHandling = NullValueHandling.Ignore)]
        internal long? MaxSlots { get; set; }

        /// <summary>
        /// Max size of uploaded items in Bytes.
        /// </summary>
        [JsonProperty ("maxSize", NullValueHandling = NullValueHandling.Ignore)]
        internal long? MaxSize { get; set; }

        /// <summary>
        /// Expiration of Upload Share
        /// </summary>
        [JsonProperty ("expiration", NullValueHandling = NullValueHandling.Ignore)]
        internal Expiration Expiration { get; set; }

        /// <summary>
        /// Password of the share. Has to be defined.
        /// </summary>
        [JsonProperty ("password")]
        internal string Password { get; set; }

        /// <summary>
        /// User-provided Notes.
        /// </summary>
        [JsonProperty ("notes", NullValueHandling = NullValueHandling.Ignore)]
        internal string Notes { get; set; }

        /// <summary>
        /// Time until uploaded files will expire.
        /// The value is interpreted in seconds and is limited to 0 &lt; value &lt;= 5 years by default.
        /// </summary>
        [JsonProperty ("filesExpiryPeriod", NullValueHandling = NullValueHandling.Ignore)]
        internal long? FilesExpiryPeriod { get; set; }

        /// <summary>
        /// Whether or not the creator should be notified about new files.
        /// </summary>
        [JsonProperty ("notifyCreator")]
        internal bool NotifyCreator { get; set; }

        /// <summary>
        /// Sends an invitation mail after create.
        /// </summary>
        [JsonProperty ("sendMail")]
        internal bool SendMail { get; set; }

        /// <summary>
        /// Semicolon-separated list of recipients for the newly created mail invitation.
        /// </summary>
        [JsonProperty ("mailRecipients", NullValueHandling = NullValueHandling.Ignore)]
        internal string MailRecipients { get; set; }

        /// <summary>
        /// Subject of mail message.
        /// </summary>
        [JsonProperty ("mailSubject", NullValueHandling = NullValueHandling.Ignore)]
        internal string MailSubject { get; set; }

        /// <summary>
        /// Body of the mail message.
        /// </summary>
        [JsonProperty ("mailBody", NullValueHandling = NullValueHandling.Ignore)]
        internal string MailBody { get; set; }
    }
}
