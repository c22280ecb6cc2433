/*
 * Declares registering a customer with an upload key; language defaults to "en" and title to null.
 */
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client
{
    public interface IRegisterOnlineCustomer
    {
        Task Register(string uploadKey, string mail, string salutation, string firstName, string lastName, string password, string language = "en", string title = null);
    }
}
