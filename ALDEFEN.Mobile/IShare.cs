/*
 * Opens the platform share activity for the file at path, with a file name and a message.
 */
namespace ALDEFEN.Mobile
{
    public interface IShare
    {
        void OpenActivity(string path, string fileName, string message);
    }
}
