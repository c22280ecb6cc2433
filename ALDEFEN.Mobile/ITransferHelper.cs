/*
 * Controls file uploads: start or restart, stop, check the pending or running state, and read the
 * background transfer status.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public interface ITransferHelper
    {
        Task<bool> UploadFiles(bool restartUpload);

        Task StopUploadAsync();

        bool IsPending();

		Task<bool> TaskIsAlreadyRunning();

        IBackgroundTransferStatus BackgroundTransferStatus { get; }
    }
}
