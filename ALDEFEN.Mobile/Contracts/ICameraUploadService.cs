/*
 * Runs the camera upload action asynchronously and reports success as a bool.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.Contracts
{
    public interface ICameraUploadService
    {
        Task<bool> UploadActionAsync();
    } 
}
