using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Contracts.Services
{
    /// <summary>
    /// This interface declares methods for reading system events.
    /// </summary>
    public interface ISyslog
    {
        /// <summary>
        /// This method gets an array of the most recently added system events
        /// </summary>
        /// <param name="authenticationToken"> represent autentication token</param>
        /// <returns>Returns dictionary which contain sessione vents like: UserCreated, UserLoggedIn</returns>
        Task<BaseList<SyslogEvent>> GetSystemEvents(string authenticationToken);
    }
}
