/*
 * Gathers a new username, which must be a valid email address entered twice and matching, together
 * with EULA agreement, and enables the next button only when all of these hold. In the
 * mobile-first flow the username is parked in a static property and the password page follows;
 * that page's view model sends it to the server with the new password. Otherwise the account is
 * fetched, its email and login are set to the username, and the modal closes once the update
 * succeeds.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class SetNewUsernameViewModel : BaseViewModel
	{
		#region Constructor

		private INavigation _navigation;

		public SetNewUsernameViewModel (INavigation navigation)
		{
			_navigation = navigation;
		}

		#endregion

		/// <summary>
		/// Static so it outlives this view model; the password step reads it and clears it only
		/// after both the account and password updates succeed.
		/// </summary>
		public static string StoredUsername { get; set; }

		string username;
		public string Username {
			get { return username; }
			set {
				this.RaiseAndSetIfChanged (ref username, value);
				CheckIfCanGoToTheNextStep ();
			}
		}

		string confirmUsername;
		public string ConfirmUsername {
			get { return confirmUsername; }
			set {
				this.RaiseAndSetIfChanged (ref confirmUsername, value);
				CheckIfCanGoToTheNextStep ();
			}
		}

		bool agreeEULA;
		public bool AgreeEULA {
			get { return agreeEULA; }
			set {
				this.RaiseAndSetIfChanged (ref agreeEULA, value);
				CheckIfCanGoToTheNextStep ();
			}
		}

		bool isNextButtonEnabled;
		public bool IsNextButtonEnabled {
			get { return isNextButtonEnabled; }
			set {
				this.RaiseAndSetIfChanged (ref isNextButtonEnabled, value); 
			}
		}

		string title;
		public string Title {
			get { return Branding.Texts.SetNewUsernameScreenTitleText;}
			set {
				this.RaiseAndSetIfChanged (ref title, value);
			}
		}

		public override void OnViewAppearing ()
		{
			base.OnViewAppearing ();

			// The EULA page records acceptance statically, so coming back from it ticks the box;
			// nothing here unticks it.
			if (AcceptEULAViewModel.IsEULAAccepted) {
				AgreeEULA = true;
			}
		}

		void CheckIfCanGoToTheNextStep()
		{
			if (EmailAddressHelper.IsValid (username) && EmailAddressHelper.IsValid (confirmUsername) && username == confirmUsername && AgreeEULA)
			{
				IsNextButtonEnabled = true;
			}
			else
			{
				IsNextButtonEnabled = false;
			}
		}

		ICommand nextCommand;
		public ICommand NextCommand
		{
			get
			{
				return nextCommand ?? (nextCommand = new Command (
					                    async (o) => {
						if (IsNextButtonEnabled)
						{
							IsBusy = true;
							// Turned off before any await so a second tap finds
							// IsNextButtonEnabled false and does nothing; it is turned back on at
							// the end whether or not the update succeeded.
							IsNextButtonEnabled = false;

							if (LoginViewModel.MobileFirstFlow) {
								StoredUsername = username;
								await _navigation.PushAsync(new SetNewPasswordPage(_navigation));
							} else {
								var remoteService = DependencyService.Get<IRemoteService>();

								UserAccount userAccount = await remoteService.GetUserAccount();
								// Without the account nothing is changed; the user can try again.
								if (userAccount == null)
								{
									IsNextButtonEnabled = true;
									IsBusy = false;
									return;
								}
								// A true flag becomes false to record acceptance; false or null
								// becomes null.
								if (userAccount.NeedsToAcceptEULA.HasValue && userAccount.NeedsToAcceptEULA.Value) {
									userAccount.NeedsToAcceptEULA = false;
								} else {
									userAccount.NeedsToAcceptEULA = null;
								}
								userAccount.EMail = username;
								userAccount.Login = username;

								if (await remoteService.SetUserAccount (userAccount)) {
									await _navigation.PopModalAsync();
								}
							}
							IsNextButtonEnabled = true;
							IsBusy = false;
						}
					}, (o) => {
						return IsBusy != true;
					}));
			}
		}

		ICommand acceptEULACommand;
		public ICommand AcceptEULACommand
		{
			get
			{
				return acceptEULACommand ?? (acceptEULACommand = new Command (
					                    async () => {
						await _navigation.PushAsync (new AcceptEULAPage (_navigation));
					}));
			}
		}
	}
}
