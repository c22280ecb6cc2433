/*
 * Keeps the one current user in a local SQLite table under the fixed key
 * MobileConstants.InternalConstants.CurrentUserId. The constructor gets IDatabase from
 * DependencyService and opens the async connection that every method shares; Dispose only drops
 * both references, so the repository cannot be used afterwards.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using ALDEFEN.Mobile.Attributes;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Internals;
using ALDEFEN.Mobile.Models;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Data
{
    public class UserRepository : IUserRepository, IDisposable
    {
        private IDatabase _database;
        private SQLiteAsyncConnection _connection;

        [Logging]
        public UserRepository()
        {
            _database = DependencyService.Get<IDatabase>();
            _connection = _database.GetDbAsyncConnection();
        }

        [Logging]
        public void Dispose()
        {
            _connection = null;
            _database = null;
        }

        [Logging]
        public async Task<CurrentUser> ReadCurrentUserAsync()
        {
            try
            {
                // FindAsync yields null when no row has that key; any exception also becomes null,
                // so a failed read looks the same as a missing user.
                return await _connection.FindAsync<CurrentUser>(MobileConstants.InternalConstants.CurrentUserId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        [Logging]
        public async Task<bool> CreateAsync(CurrentUser user)
        {
            var affected = 0;
            if (user != null)
            {
                // Insert-or-replace overwrites a row with the same primary key, so repeated calls
                // never duplicate the user.
                affected +=  await _connection.InsertOrReplaceAsync(user).ConfigureAwait(false);
            }

            return affected > 0;
        }

        [Logging]
        public async Task<bool> UpdateAsync(CurrentUser user)
        {
            var affected = 0;
            if (user != null)
            {
                // Update matches by primary key and never inserts: with no stored row it affects 0
                // rows and returns false.
                affected += await _connection.UpdateAsync(user).ConfigureAwait(false);
            }

            return affected > 0;
        }

        [Logging]
        public async Task<bool> DeleteCurrentUserAsync()
        {
            // Reading first lets an absent user return false; true is returned after the delete
            // whatever row count it reports.
            var user = await ReadCurrentUserAsync().ConfigureAwait(false);
            if (user != null)
            {
                await _connection.DeleteAsync<CurrentUser>(MobileConstants.InternalConstants.CurrentUserId).ConfigureAwait(false);
                return true;
            }

            return false;
        }
    }
}
