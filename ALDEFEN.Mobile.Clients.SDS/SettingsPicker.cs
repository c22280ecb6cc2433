/*
 * Subclasses the Xamarin.Forms Picker without adding any behaviour of its own.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class SettingsPicker: Picker
    {
        public SettingsPicker()
        {
            
        }
    }
}
