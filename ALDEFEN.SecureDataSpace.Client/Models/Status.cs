namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// The result status of an operation.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Success is 0, so a default-initialised Status reads as Success even when no result was
        /// assigned.
        /// </summary>
        Success = 0,
        NotGranted = 1,
        Error = 2,
    }
}
