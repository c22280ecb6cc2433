namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using Newtonsoft.Json;

    /// <summary>
    /// Internal DTO; the token is read from the JSON field "token".
    /// </summary>
    class DownloadTokenGenerateResponse {

        /// <summary>
        /// Newly generated download token.
        /// </summary>
        [JsonProperty("token")]
        internal string DownloadToken { get; set; }
    }
}
