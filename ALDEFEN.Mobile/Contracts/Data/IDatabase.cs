/*
 * Gives access to an SQLite async connection from the sqlite-net library for data access.
 */
using SQLite;

namespace ALDEFEN.Mobile.Contracts.Data
{
    public interface IDatabase
    {
        SQLiteAsyncConnection GetDbAsyncConnection();
    }
}
