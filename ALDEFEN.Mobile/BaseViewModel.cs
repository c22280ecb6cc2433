/*
 * Base for ReactiveUI view models: holds a change-notifying busy flag and overridable lifecycle
 * hooks, where appearing applies base branding, then remote branding, then broadcasts
 * "Update_Timer".
 */
using ReactiveUI;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    public class BaseViewModel : ReactiveObject
    {
        protected string gz;

        #region ctor

        public BaseViewModel()
        {
        }
        #endregion

        #region Property
        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            // Notifies bound views only when the value actually changes.
            set { this.RaiseAndSetIfChanged(ref _isBusy, value); }
        }
        #endregion

        public virtual void OnViewDisappearing() { }

        public virtual void OnViewAppearing()
        {
            ApplyBaseBranding();
            ApplyRemoteBranding();
            // Sent after branding, with this view model as sender.
            MessagingCenter.Send(this, "Update_Timer");
        }

        public virtual void Dispose() { }

        public virtual void ApplyBaseBranding() { }
        public virtual void ApplyRemoteBranding() { }


    }
}
