using System.Globalization;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// The phone's language setting (the Java default locale, e.g. "de_DE"), as a .NET culture.
    /// </summary>
    public class CultureService : ICultureService
    {
        public CultureInfo GetCurrentCulture()
        {
            return new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
        }
    }
}
