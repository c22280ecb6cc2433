namespace ALDEFEN.SecureDataSpace.Client
{
    #region using

    using Newtonsoft.Json;

    #endregion
    
    /// <summary>
    /// Class InboxIdentity.
    /// </summary>
    public class InboxIdentity
    {
        /// <summary>
        /// Gets or sets the upload key.
        /// </summary>
        /// <value>The upload key.</value>
        [JsonProperty("uploadKey")]
        public string UploadKey { get; set; }

        /// <summary>
        /// Gets or sets the marketing campaign identifier.
        /// </summary>
        /// <value>The marketing campaign identifier.</value>
        [JsonProperty("marketingCampaignId")]
        public int MarketingCampaignId { get; set; }

        /// <summary>
        /// Gets or sets the inbox room identifier.
        /// </summary>
        /// <value>The inbox room identifier.</value>
        [JsonProperty("inboxRoomId")]
        public int InboxRoomId { get; set; }
    }
}
