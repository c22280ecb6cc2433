namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Enums;

    /// <summary>
    /// Represents the response of a a badRequest.
    /// </summary>
    internal class BadRequestResponse
    {
        /// <summary>
        /// Gets/Sets HTTP error status code.
        /// </summary>
        [JsonProperty("code")]
        internal int? HttpStatusCode { get; set; }

        /// <summary>
        /// Gets/Sets the response/excetion message
        /// </summary>
        [JsonProperty("message")]
        internal string Message { get; set; }

        /// <summary>
        /// Gets/Sets debug info log
        /// </summary>
        [JsonProperty("debugInfo")]
        internal string DebugInfo { get; set; }

        /// <summary>
        /// Gets/Sets the error code of "BadRequest"-response
        /// </summary>
        [JsonProperty("errorCode")]
        internal string ErrorCode { get; set; }

    }
}
