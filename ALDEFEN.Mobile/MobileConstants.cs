/*
 * Shared enums for upload state and type, node actions, file-key modes and file types.
 */
using Plugin.Connectivity.Abstractions;

namespace ALDEFEN.Mobile
{
    public enum UploadState
    {
        PENDING,
        PROCESSING,
        COMPLETED,
    }
   
    public enum UploadType
    {
        SYNC = 0,
        USER = 1
    }

    public enum NodeAction
    {
        AddUser,
        Favorite,
        FavoriteActive,
        Copy,
        /// <summary>
        /// Move has the same value as Copy, so the two cannot be told apart by value, and a switch
        /// cannot list both as separate cases.
        /// </summary>
        Move = Copy,
        Share,
        Link,
        Delete,
        Detail
    }

    public enum FileKeyMode
    {
        UserFileKey,
        DataRoomRescueKey,
        DataSpaceRescueKey
    }

    /// <summary>
    /// The aliases reuse the values 0 to 10 of the first eleven names. Text follows Unknown, which
    /// is 10, so Text is 11, Database 12, Vcf 13 and Encrypted 14.
    /// </summary>
    public enum FileType
    {
        // Do not change order of file type!
        EXE,
        IMAGE,
        DOCUMENT,
        MOVIE,
        MUSIC,
        WORD,
        EXCEL,
        POWERPOINT,
        PDF,
        CONTAINER,
        FALLBACK,
        Executable = EXE,
        Image = IMAGE,
        Document = DOCUMENT,
        Video = MOVIE,
        Audio = MUSIC,
        MSWord = WORD,
        MSExcel = EXCEL,
        Excel = EXCEL,
        MSPowerPoint = POWERPOINT,
        Powerpoint = POWERPOINT,
        Archive = CONTAINER,
        Unknown = FALLBACK,
        Text,
        Database,
        Vcf,
        Encrypted
    }
}
