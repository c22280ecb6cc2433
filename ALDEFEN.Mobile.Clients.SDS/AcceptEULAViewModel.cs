using System;
using System.Windows.Input;
using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class AcceptEULAViewModel : BaseViewModel
    {
        private INavigation navigation;

        private string title;

        private ICommand acceptEULACommand;
        private ICommand backCommand;

        public AcceptEULAViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            // The accept button follows IsBusy, so a second tap waits for the first.
            PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(IsBusy)) ((Command)AcceptEULACommand).ChangeCanExecute(); };
        }

        /// <summary>
        /// Static, so the value outlives this view model and is the same for every instance.
        /// </summary>
        public static bool IsEULAAccepted { get; set; }

        public string Title
        {
            get { return Branding.Texts.AcceptEULATextScreenTitle; }
            set { this.RaiseAndSetIfChanged(ref title, value); }
        }

        public ICommand AcceptEULACommand
            =>
                acceptEULACommand
                ??
                (acceptEULACommand =
                    new Command(async o =>
                    {
                        // While IsBusy is true, the can-execute delegate below returns false.
                        IsBusy = true;

                        // In the mobile-first flow acceptance is only recorded locally. Otherwise
                        // it is written to the user account.
                        if (LoginViewModel.MobileFirstFlow)
                        {
                            IsEULAAccepted = true;
                            await navigation.PopAsync();
                        }
                        else
                        {
                            // set value "NeedsToAcceptEULA" to false to persist accepting EULA
                            var remoteService = DependencyService.Get<IRemoteService>();

                            var userAccount = await remoteService.GetUserAccount();
                            // The account is fetched, changed and stored back before navigating,
                            // so accepting is persisted before any follow-up page. If either
                            // fails, the user stays on this page and can accept again.
                            if (userAccount == null)
                            {
                                IsBusy = false;
                                return;
                            }
                            userAccount.NeedsToAcceptEULA = false;
                            
                            if (!await remoteService.SetUserAccount(userAccount))
                            {
                                IsBusy = false;
                                return;
                            }
                            
                            // A password change takes precedence over a user-name change. A null
                            // NeedsToChangeUserName counts as false.
                            if (userAccount.NeedsToChangePassword)
                            {
                                // open page "SetNewPasswordPage" to enter new password
                                await navigation.PushAsync(new SetNewPasswordPage(navigation));
                            }
                            else if (userAccount.NeedsToChangeUserName.HasValue &&
                                userAccount.NeedsToChangeUserName.Value)
                            {
                                // open page "SetNewUsernamePage" to enter new username
                                await navigation.PushAsync(new SetNewUsernamePage(navigation));
                            }
                            else
                            {
                                // user is logged in
                                await navigation.PopModalAsync();
                            }
                        }

                        IsBusy = false;
                    },
                        o => !IsBusy));

        public ICommand BackCommand
            => backCommand ?? (backCommand = new Command(async () =>
            {
                // Do not accept EULA
                IsEULAAccepted = false;
                // Leaves the page with acceptance recorded as false.
                await navigation.PopAsync();
            }));
    }
}
