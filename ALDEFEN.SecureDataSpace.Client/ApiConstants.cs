namespace ALDEFEN.SecureDataSpace.Client {
    /// <summary>
    /// Link templates meant for string.Format.
    /// </summary>
    public static class ApiConstants {
        public static class Shares {
            /// <summary>
            /// Returns formatted share upload link. Format params: hostUri, accessKey.
            /// </summary>
            public static string GetShareUploadLink {
                get {
                    return "{0}/#/public/shares-uploads/{1}";
                }
            }

            /// <summary>
            /// Returns formatted share download link. Format params: hostUri, accessKey.
            /// </summary>
            public static string GetShareDownloadLink {
                get {
                    return "{0}/#/public/shares-downloads/{1}";
                }
            }
        }
    }
}
