namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// A room as the server returns it after creating, renaming or reading it; its fields are a
    /// folder's.
    /// </summary>
    public class RoomData : FolderData
    {
    }
}
