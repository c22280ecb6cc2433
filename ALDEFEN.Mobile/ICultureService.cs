/*
 * Returns the current CultureInfo supplied by the platform.
 */
using System.Globalization;

namespace ALDEFEN.Mobile
{
    public interface ICultureService
    {
        CultureInfo GetCurrentCulture();
    }
}
