/*
 * Starts file enumeration asynchronously; LoadedFiles reports whether files have been loaded.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public interface IBackgroundFileSyncService
    {
        Task<bool> StartEnumeration();

        bool LoadedFiles();
    }
}
