/*
 * Records uploaded camera items in the SQLite CameraUploadItem table, using the async connection
 * the IDatabase dependency service hands out at construction.
 */
using System.Threading.Tasks;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Models;
using SQLite;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Data
{
    /// <summary>
    /// Remembers the photos the camera upload has sent.
    /// </summary>
    public class CameraUploadRepository : ICameraUploadRepository
    {
        private SQLiteAsyncConnection _connection;

        public CameraUploadRepository()
        {
            _connection = DependencyService.Get<IDatabase>().GetDbAsyncConnection();
        }

        /// <summary>
        /// Dispose only drops the reference, so any method called afterwards fails on the null
        /// connection.
        /// </summary>
        public void Dispose()
        {
            _connection = null;
        }

        /// <summary>
        /// Matches name and MD5 hash together, so the same name with changed content, or the same
        /// content under another name, counts as absent.
        /// </summary>
        public async Task<bool> ExistsAsync(string name, string contentMD5Hash)
        {
            return await _connection.Table<CameraUploadItem>().Where(i => i.Name == name && i.ContentMD5Hash == contentMD5Hash).CountAsync().ConfigureAwait(false) > 0;
        }

        /// <summary>
        /// Returns the number of rows written, 1.
        /// </summary>
        public Task<int> CreateCameraUploadItemAsync(string name, string contentMD5Hash)
        {
            return _connection.InsertAsync(new CameraUploadItem { Name = name, ContentMD5Hash = contentMD5Hash });
        }
    }
}
