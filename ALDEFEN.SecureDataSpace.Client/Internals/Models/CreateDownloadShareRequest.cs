namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Models;

    /// <summary>
    /// Request body for creating a download share. Nullable members left null are omitted from the
    /// JSON, but NotifyCreator and SendMail are always sent, as false by default.
    /// </summary>
    class CreateDownloadShareRequest {

        /// <summary>
        /// Id of the file.
        /// </summary>
        [JsonProperty ("fileId")]
        internal int FileId { get; set; }

        /// <summary>
        /// Password of the share. Can be empty to disable.
        /// </summary>
        [JsonProperty ("password", NullValueHandling = NullValueHandling.Ignore)]
        internal string Password { get; set; }

        /// <summary>
        /// Expiration of Download Share
        /// </summary>
        [JsonProperty ("expiration", NullValueHandling = NullValueHandling.Ignore)]
        internal Expiration Expiration { get; set; }

        /// <summary>
        /// User-provided Notes
        /// </summary>
        [JsonProperty ("notes", NullValueHandling = NullValueHandling.Ignore)]
        internal string Notes { get; set; }

        /// <summary>
        /// Whether or not the creator's display name should be shown on downlaod.
        /// </summary>
        [JsonProperty ("showCreatorName", NullValueHandling = NullValueHandling.Ignore)]
        internal bool? ShowCreatorName { get; set; }

        /// <summary>
        /// Whether or not the creator's user name should be shown on downlaod.
        /// </summary>
        [JsonProperty ("showCreatorUsername", NullValueHandling = NullValueHandling.Ignore)]
        internal bool? ShowCreatorUsername { get; set; }

        /// <summary>
        /// Whether or not the creator should be notified about downloads.
        /// </summary>
        [JsonProperty ("notifyCreator")]
        internal bool NotifyCreator { get; set; }

        /// <summary>
        /// Max amount of downloads.
        /// </summary>
        [JsonProperty ("maxDownloads", NullValueHandling = NullValueHandling.Ignore)]
        internal int? MaxDownloads { get; set; }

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
