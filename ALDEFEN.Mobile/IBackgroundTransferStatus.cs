/*
 * Reports background transfer progress. RefreshAsync updates the values, and the properties expose
 * the current STATUS phase, the asset counts, the queued bytes, the scheduled tasks and the
 * bandwidth.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Phases are numbered explicitly from Idle at 0 to PerformingUpload at 3.
    /// </summary>
    public enum STATUS
    {
        Idle = 0,
        ScanningAssets = 1,
        CreatingUploadTasks = 2,
        PerformingUpload = 3
    }

    public interface IBackgroundTransferStatus
    {
        Task<bool> RefreshAsync();

        STATUS CurrentStatus { get; }

        int TotalNumberOfAssets { get; }

        int NumberOfAssetsUploaded { get; }

        ulong CurrentQueueSizeBytes { get; }

        int NumberOfScheduledTasks { get; }

        int CurrentBandwidthBytesPerSecond { get; }
    }

}
