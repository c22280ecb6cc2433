namespace ALDEFEN.SecureDataSpace.Client.Models {
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Response model for an upload share. Nullable limits are dropped from output when unset,
    /// while ExpireAt is always written, as null when the share has no expiry.
    /// </summary>
    public class UploadShare {

        #region Json Properties
        /// <summary>
        /// Id of the share.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Target room for upload share.
        /// </summary>
        [JsonProperty ("targetId")]
        public int TargetId { get; set; }

        /// <summary>
        /// Human readable name of upload share.
        /// </summary>
        [JsonProperty ("name")]
        public string Name { get; set; }

        /// <summary>
        /// Access key used by public URL.
        /// </summary>
        [JsonProperty ("accessKey")]
        public string AccessKey { get; set; }

        /// <summary>
        /// Max amount of files that can be uploaded.
        /// </summary>
        [JsonProperty("maxSlots", NullValueHandling = NullValueHandling.Ignore)]
        public long? MaxSlots { get; set; }

        /// <summary>
        /// Max size of uploaded items in Bytes.
        /// </summary>
        [JsonProperty("maxSize", NullValueHandling = NullValueHandling.Ignore)]
        public long? MaxSize { get; set; }

        /// <summary>
        /// Point of time the share will become expired in UTC.
        /// </summary>
        [JsonProperty("expireAt", NullValueHandling=NullValueHandling.Include, Required=Required.AllowNull)]
        public DateTime? ExpireAt { get; set; }

        /// <summary>
        /// Whether or not the creator should be notified about new files.
        /// </summary>
        [JsonProperty ("notifyCreator")]
        public bool NotifyCreator { get; set; }

        /// <summary>
        /// Semicolon-separated list of recipients for the newly created mail invitation.
        /// </summary>
        [JsonProperty("recipients", NullValueHandling = NullValueHandling.Ignore)]
        public string MailRecipients { get; set; }

        /// <summary>
        /// Timepoint share was created.
        /// </summary>
        [JsonProperty ("createdAt")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Creator of the share.
        /// </summary>
        [JsonProperty ("createdBy")]
        public UserInfo CreatedBy { get; set; }
        #endregion

        #region Custom Properties

        /// <summary>
        /// Formatted share link.
        /// </summary>
        public string ShareLink { get; set; }

        #endregion
    }
}
