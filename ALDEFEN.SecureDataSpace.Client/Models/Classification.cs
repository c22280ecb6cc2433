namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// The classification of a file.
    /// </summary>
    public enum Classification
    {
        /// <summary>
        /// Numbering starts at 1, so default(Classification) is 0 and matches no named member. An
        /// unset field therefore holds a value outside this list.
        /// </summary>
        Public = 1,
        Internal = 2,
        Confidential = 3,
        Secret = 4,
    }
}
