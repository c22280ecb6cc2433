namespace ALDEFEN.SecureDataSpace.Client.Enums
{
    /// <summary>
    /// What the server does when a name is already taken; sent as the lower-case name.
    /// </summary>
    public enum ResolutionStrategy
    {
        AutoRename,
        Overwrite,
        Fail
    }
}
