namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// The access level of a user.
    /// </summary>
    public enum LockStatus
    {
        /// <summary>
        /// Locked is 0 and is therefore the default of an unset LockStatus. Each step up allows
        /// more access.
        /// </summary>
        Locked = 0,
        WebAccessAllowed = 1,
        WebAndMobileAccessAllowed = 2,
    }
}
