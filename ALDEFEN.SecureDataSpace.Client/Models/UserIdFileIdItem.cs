/*
 * Pairs a nullable user id with a nullable file id, read from lowercase JSON names; either one may
 * be missing.
 */
namespace ALDEFEN.SecureDataSpace.Client.Models {
    using Newtonsoft.Json;

    public class UserIdFileIdItem {
        [JsonProperty("userid", NullValueHandling = NullValueHandling.Ignore)]
        public int? UserId { get; set; }

        [JsonProperty("fileid", NullValueHandling = NullValueHandling.Ignore)]
        public int? FileId { get; set; }
    }
}
