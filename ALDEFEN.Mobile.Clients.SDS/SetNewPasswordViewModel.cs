using System;
using System.Windows.Input;
using Xamarin.Forms;
using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;

namespace ALDEFEN.Mobile.Clients.SDS
{
	/// <summary>
	/// Collects a new password; in the mobile-first flow it also saves the username stored by the
	/// previous screen.
	/// </summary>
	public class SetNewPasswordViewModel : BaseViewModel
	{
		#region Constructor

		private INavigation _navigation;

		public SetNewPasswordViewModel (INavigation navigation)
		{
			_navigation = navigation;
		}

		#endregion

		string password;
		public string Password	{
			get { return password; }
			set {
				this.RaiseAndSetIfChanged (ref password, value);
				CheckIfCanChange ();
			}
		}

		string confirmPassword;
		public string ConfirmPassword	{
			get { return confirmPassword; }
			set
			{
				this.RaiseAndSetIfChanged (ref confirmPassword, value);
				CheckIfCanChange ();
			}
		}

		bool isChangeButtonEnabled;
		public bool IsChangeButtonEnabled	{
			get { return isChangeButtonEnabled; }
			set {
				this.RaiseAndSetIfChanged (ref isChangeButtonEnabled, value); 
			}
		}

		string title;
		public string Title {
			get { return Branding.Texts.SetNewPasswordTextScreenTitle;}
			set {
				this.RaiseAndSetIfChanged (ref title, value);
			}
		}

		void CheckIfCanChange()
		{
			// A non-empty password is required; a matching but empty pair is rejected.
			if (!string.IsNullOrEmpty(password) && password == confirmPassword)
			{
				IsChangeButtonEnabled = true;
			}
			else 
			{
				IsChangeButtonEnabled = false;
			}

		}

		ICommand changePasswordCommand;
		public ICommand ChangePasswordCommand
		{
			get
			{
				return changePasswordCommand ?? (changePasswordCommand = new Command ( 
					                    async (o) => {

						if (IsChangeButtonEnabled)
						{
							IsBusy = true;
							// Sets the field directly, so no change notification reaches the view.
							isChangeButtonEnabled = false;
							var remoteService = DependencyService.Get<IRemoteService>();
							UserAccount userAccount = await remoteService.GetUserAccount();
							// Without the account nothing is changed; the user can try again.
							if (userAccount == null)
							{
								isChangeButtonEnabled = true;
								IsBusy = false;
								return;
							}

							if(LoginViewModel.MobileFirstFlow){
								//Set Username as EMail and Login
								if (userAccount.NeedsToAcceptEULA.HasValue && userAccount.NeedsToAcceptEULA.Value) {
									userAccount.NeedsToAcceptEULA=false;
								} else {
									userAccount.NeedsToAcceptEULA=null;
								}
								// Depends on the username screen having run first in this flow;
								// StoredUsername may otherwise be null.
								userAccount.EMail =SetNewUsernameViewModel.StoredUsername;
								userAccount.Login =SetNewUsernameViewModel.StoredUsername;
								if (await remoteService.SetUserAccount (userAccount)) {
									// The password change is attempted only after the account
									// update succeeds, and uses the password kept from sign-in.
									// The chosen username is kept until both succeeded, so a
									// retry sends it again.
									if (await remoteService.SetPassword (LoginViewModel.StoredPassword, password)) {
										SetNewUsernameViewModel.StoredUsername= null;
										if (Device.OS == TargetPlatform.Android)
										{
											// The load_nodes message is sent only on Android.
											MessagingCenter.Send<BaseViewModel>(this,"load_nodes");
										}
										MessagingCenter.Send<BaseViewModel>(this,"reload_menu_user");

										if (Helpers.Settings.DisplayPinOnNextStartup)
										{
											MessagingCenter.Send<BaseViewModel>(this,"Request_Pin_Timeout");
										}

										await _navigation.PopModalAsync();
									}
								}
							}else{
								//only password was updated
								if (await remoteService.SetPassword (LoginViewModel.StoredPassword, password)) {
									// Goes on to the username screen only when the server flags
									// it; true is required, so null or false closes the modal.
									if (userAccount.NeedsToChangeUserName == true) { 
										await _navigation.PushAsync (new SetNewUsernamePage (_navigation));
									} else {//Only in case username does not need to be changed close modal, otherwise proceed to go to username screen
										await _navigation.PopModalAsync();
									}

								}
							}
							// Reached even when a server call returned false, so the user can
							// retry.
							isChangeButtonEnabled = true;
							IsBusy = false;
						}
					}, (o) => {
						return IsBusy != true;
					}));
			}
		}
	}
}
