/*
 * Creates the database schema asynchronously, reports success as a bool, and is disposable.
 */
using System;
using System.Threading.Tasks;

namespace ALDEFEN.Mobile.Contracts.Data
{
    public interface IDatabaseSchema : IDisposable
    {            
        Task<bool> CreateSchemaAsync();
    }
}
