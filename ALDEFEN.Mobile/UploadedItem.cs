namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A file the upload queue has sent; it shares the queue's cache folder.
    /// </summary>
    public class UploadedItem : FileItem
    {
    }
}
