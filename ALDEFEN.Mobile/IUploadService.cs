/*
 * Restarts the upload service; the single method takes no arguments and returns nothing.
 */
namespace ALDEFEN.Mobile
{
    public interface IUploadService
    {
        void  RestartUploadService();
    }
}
