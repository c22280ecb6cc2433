using System.Threading.Tasks;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Models;
using ALDEFEN.Mobile.PageModels;
using SQLite;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Data
{
    /// <summary>
    /// The tables of the repositories: nodes, the current user and the camera uploads.
    /// </summary>
    public class DatabaseSchema : IDatabaseSchema
    {
        private SQLiteAsyncConnection _connection;

        public DatabaseSchema()
        {
            _connection = DependencyService.Get<IDatabase>().GetDbAsyncConnection();
        }

        public void Dispose()
        {
            _connection = null;
        }

        /// <summary>
        /// Creates missing tables and adds missing columns; stored rows stay.
        /// </summary>
        public async Task<bool> CreateSchemaAsync()
        {
            await _connection.CreateTablesAsync<NodeListItemViewModel, CurrentUser, CameraUploadItem>().ConfigureAwait(false);
            return true;
        }
    }
}
