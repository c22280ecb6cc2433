/*
 * Persists the current user locally with asynchronous read, create, update and delete; each write
 * reports success as a bool.
 */
using System;
using System.Threading.Tasks;
using ALDEFEN.Mobile.Models;

namespace ALDEFEN.Mobile.Contracts.Data
{
    public interface IUserRepository : IDisposable
    {
        Task<CurrentUser> ReadCurrentUserAsync();

        Task<bool> CreateAsync(CurrentUser user);

        Task<bool> UpdateAsync(CurrentUser user);

        Task<bool> DeleteCurrentUserAsync();
    }
}
