/*
 * Holds the state behind the reset-password screen: the entered username, whether the reset button
 * is enabled, and the command that asks the remote service for a password reset. Setting Username
 * checks it again as an email address or phone number, which turns the button on or off. The
 * command uses that same flag as its guard, and it clears the flag while a request is in progress.
 */
using System;
using System.Reactive.Subjects;
using System.Windows.Input;

using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.Mobile;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class ResetPasswordNewScreenViewModel : BaseViewModel
    {
        private INavigation navigation;

        #region Declarations
        
        string title, username;
        private bool isResetButtonEnabled;

        #endregion

        public ResetPasswordNewScreenViewModel(INavigation navigation)
        {
            Xamarin.Insights.Track("Enter ResetPasswordViewModel");
            this.navigation = navigation;
        }
				
        #region Properties
  
        public string Title {
            get {
                // The page title always comes from the branding text; the stored field is never
                // read here.
                return Branding.Texts.ResetPasswordPageTitle;
            }
            set { this.RaiseAndSetIfChanged (ref title, value); }
        }

        /// <summary>
        /// Username
        /// </summary>
        public string Username {
            get { return username; }
            set { 
                this.RaiseAndSetIfChanged (ref username, value);
                // The button is enabled when either the email check or the phone check accepts the
                // new value, and disabled otherwise.
                if (EmailAddressHelper.IsValid (username) || PhoneNumberHelper.IsValid (username)) {
                    IsResetButtonEnabled = true;
                } else {
                    IsResetButtonEnabled = false;
                }

            }
        }

        public bool IsResetButtonEnabled {
            get{ return isResetButtonEnabled;}
            set{ this.RaiseAndSetIfChanged (ref isResetButtonEnabled, value); }
        }

        #endregion

        #region Commands

        ICommand _actionButton;

        public ICommand ActionButton {
            get { 
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _actionButton ?? (_actionButton = new Command (async () => {
                    if(IsResetButtonEnabled){
                        IsBusy = true;
                        // The flag is cleared before the await, so a second tap while the request
                        // is pending fails the guard and does nothing.
                        IsResetButtonEnabled = false;
                        var remoteService = DependencyService.Get<IRemoteService>();
                    
                        // On success the navigation stack is popped back to its root page. On
                        // failure an alert is shown and the screen stays open.
                        if (await remoteService.RequestPasswordReset(username)) {
                            await navigation.PopToRootAsync();
                        } else {
                            UserDialogs.Instance.Alert(new AlertConfig {
                                Title = Branding.Texts.AlertTextErrorTitle,
                                Message = Branding.Texts.ResetPasswordErrorText,
                                OkText = Branding.Texts.ButtonTextOK
                            });
                        }
                        // The flag is restored after either outcome, and clearing IsBusy hides the
                        // page's spinner.
                        IsResetButtonEnabled = true;
                        IsBusy = false;
                    }                   
                }));
            }
        }

        #endregion
    }
}
