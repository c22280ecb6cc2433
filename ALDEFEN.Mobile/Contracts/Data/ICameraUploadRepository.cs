/*
 * Tracks camera uploads by name and content MD5 hash, so existence can be checked before an entry
 * is created.
 */
using System;
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.Contracts.Data
{     
    public interface ICameraUploadRepository : IDisposable       
    {
        Task<bool> ExistsAsync(string name, string contentMD5Hash);

        Task<int> CreateCameraUploadItemAsync(string name, string contentMD5Hash);
    }
}
