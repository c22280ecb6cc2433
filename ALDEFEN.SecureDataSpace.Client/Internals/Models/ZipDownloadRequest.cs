namespace ALDEFEN.SecureDataSpace.Client.Internals.Models {
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using ALDEFEN.SecureDataSpace.Client.Models;

    /// <summary>
    /// Items has no Ignore setting, so a null list is sent as JSON null.
    /// </summary>
    class ZipDownloadRequest {

        /// <summary>
        /// Files and rooms for ZIP archive.
        /// </summary>
        [JsonProperty("items")]
        internal IEnumerable<NodeId> Items { get; set; }
    }
}
