/*
 * Holds an inbox's limits and state as read from JSON: the current and maximum file counts, a
 * per-file size limit in megabytes, a lock flag and the inbox identity.
 */
namespace ALDEFEN.SecureDataSpace.Client {

    using Newtonsoft.Json;

    public class InboxSettingsData
    {
        [JsonProperty("inboxCurrentNumberOfFiles")]
        public int CurrentNumberOfFiles { get; set; }

        [JsonProperty("inboxMaxNumberOfFiles")]
        public int MaxNumberOfFiles { get; set; }

        [JsonProperty("inboxMaxFileSizeMB")]
        public int MaxFileSizeMB { get; set; }

        [JsonProperty("locked")]
        public bool Locked { get; set; }

        [JsonProperty("inboxIdentity")]
        public InboxIdentity Identity { get; set; }
    }
}
