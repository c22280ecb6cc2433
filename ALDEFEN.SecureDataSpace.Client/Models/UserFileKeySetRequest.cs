/*
 * JSON body pairing a file id and user id with a file key.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    public class UserFileKeySetRequest
    {
        [JsonProperty("file_id")]
        public int FileId { get; set; }

        [JsonProperty("user_id")]
        public int UserId { get; set; }

        [JsonProperty("file_key")]
        public FileKey FileKey { get; set; }
    }
}
