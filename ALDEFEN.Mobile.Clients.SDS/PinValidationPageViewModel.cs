/*
 * Keeps the PIN a user types on a validation page as a property that views can bind to.
 */
using ReactiveUI;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class PinValidationPageViewModel : BaseViewModel
    {
        string inputPin;

        public PinValidationPageViewModel()
        {
        }
        
        public string InputPin
        {
            get { return inputPin; }
            // Updates the field and notifies bound views only when the value actually changes.
            set { this.RaiseAndSetIfChanged(ref inputPin, value); }
        }
    }
}
