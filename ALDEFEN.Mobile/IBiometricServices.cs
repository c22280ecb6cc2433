/*
 * Checks fingerprint support and runs fingerprint authentication with a prompt message, returning
 * success.
 */
using System.Threading.Tasks;

namespace ALDEFEN.Mobile
{
    public interface IBiometricServices
    {
        bool SupportsFingerprintId();
        Task<bool> AuthenticateFingerprintAsync(string message);
    }
}
