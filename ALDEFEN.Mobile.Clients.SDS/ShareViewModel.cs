/*
 * Collects the options for sharing one item as a link (password, expiration date, download
 * notification and mail recipients) through bindable properties. The CreateLink command checks
 * those options and calls the remote service's Share. On success it copies the returned link to
 * the clipboard, shows it and closes the modal page through the navigation passed to the
 * constructor. Setting Password also turns UsePassword on or off, and the ExpirationDate setter
 * stretches the chosen day to its last minute and refuses past dates. ShareItem must be set before
 * CreateLink runs, because its Id is read with no null check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Acr.UserDialogs;
using ReactiveUI;
using ALDEFEN.SecureDataSpace.Client.Models;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class ShareViewModel : BaseViewModel
	{
		const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

		readonly INavigation navigation;

		DateTime? expirationDate;
		string mailRecipients;
		bool notifyOnDownload;
		string password;
		bool sendMail;
		Item shareItem;
		bool useExpirationDate;
		bool usePassword;

		ICommand _notifyOnDownloadChecked;
		ICommand _expirationDateChecked;
		ICommand _closeCommand;
		ICommand _createLink;

		public ShareViewModel (INavigation navigation)
		{
			this.navigation = navigation;
		}

		public string Password {
			get {
				return password;
			}
			set {
				// Any non-blank value switches UsePassword on and a blank one switches it off,
				// before the new password itself is stored and raised.
				if (!string.IsNullOrWhiteSpace (value)) {
					UsePassword = true;
				} else {
					UsePassword = false;
				}

				this.RaiseAndSetIfChanged (ref password, value);
			}
		}

		public string Url { get;	set; }

		public Item ShareItem {
			get {
				return shareItem;
			}
			set {
				this.RaiseAndSetIfChanged (ref shareItem, value);
			}
		}

		public bool NotifyOnDownload {
			get {
				return notifyOnDownload;
			}
			set {
				this.RaiseAndSetIfChanged (ref notifyOnDownload, value);
			}
		}

		public DateTime? ExpirationDate {
			get {
				return expirationDate;
			}
			set {
				// A null value is ignored, so the previously stored date stays in place.
				if (value == null)
				{
					return;
				}
				var date = value.Value;
				// A day picked at midnight becomes 23:59 of that same day, so choosing today stays
				// valid until the day ends.
				date = date.AddDays (1).AddMinutes (-1);
				if (date >= DateTime.Now) {
					this.RaiseAndSetIfChanged (ref expirationDate, date);
				} else {
					// A rejected date leaves the stored expiration date unchanged and only shows
					// the alert.
					UserDialogs.Instance.Alert (Branding.Texts.RemoteErrorInvalidExpirationDateTextMessage, Branding.Texts.RemoteErrorInvalidExpirationDateTextTitle, Branding.Texts.ButtonTextOK);
				}
			}
		}

		public bool UseExpirationDate {
			get {
				return useExpirationDate;
			}
			set {
				this.RaiseAndSetIfChanged (ref useExpirationDate, value);
			}
		}

		public bool UsePassword {
			get {
				return usePassword;
			}
			set {
				this.RaiseAndSetIfChanged (ref usePassword, value);
			}
		}

		public bool SendMail {
			get {
				return sendMail;
			}
			set {
				this.RaiseAndSetIfChanged (ref sendMail, value);
			}
		}

		public string MailRecipients {
			get {
				return mailRecipients;
			}
			set {
				this.RaiseAndSetIfChanged (ref mailRecipients, value);
			}
		}

		public ICommand NotifyOnDownloadChecked {
			get {
				// Each command is built on first access and the same instance is reused
				// afterwards.
				return _notifyOnDownloadChecked ?? (_notifyOnDownloadChecked = new Command (o =>
				{
					NotifyOnDownload = !NotifyOnDownload;
				}));
			}
		}

		public ICommand ExpirationDateChecked {
			get {
				return _expirationDateChecked ?? (_expirationDateChecked = new Command (o =>
				{
					UseExpirationDate = !UseExpirationDate;
				}));
			}
		}

		public ICommand CloseCommand {
			get {
				return _closeCommand ?? (_closeCommand = new Command (async () =>
				{
					await navigation.PopModalAsync ();
				}));
			}
		}

		public ICommand CreateLink {
			get {
				return _createLink ?? (_createLink = new Command (async o =>
				{									
					// The checks run in order (password, recipients, expiration date), and the
					// first failure shows an alert and stops before IsBusy is set.
					if (UsePassword && string.IsNullOrWhiteSpace (Password)) {
						UserDialogs.Instance.Alert (Branding.Texts.RemoteErrorInvalidPasswordTextMessage, Branding.Texts.RemoteErrorInvalidPasswordTextTitle, Branding.Texts.ButtonTextOK);
						return;
					}
					if(SendMail && string.IsNullOrWhiteSpace(MailRecipients))
					{
						UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidMailRecipientsTextMessage, Branding.Texts.RemoteErrorInvalidMailRecipientsTextTitle, Branding.Texts.ButtonTextOK);
						return;
					}
					if(UseExpirationDate)
					{
						// The date is checked again here because a date that was valid when picked
						// can pass while the page stays open.
						if(!ExpirationDate.HasValue || ExpirationDate.Value < DateTime.Now)
						{
							UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidExpirationDateTextMessage, Branding.Texts.RemoteErrorInvalidExpirationDateTextTitle, Branding.Texts.ButtonTextOK);
							return;
						}
					}

					IsBusy = true;

					var remoteService = DependencyService.Get<IRemoteService> ();
					// Options that are switched off are sent as null, while NotifyOnDownload,
					// SendMail and MailRecipients are passed as they stand.
					var result = await remoteService.Share (
						             ShareItem.Id,
						             NotifyOnDownload,
						             SendMail,
						             MailRecipients,
						             UseExpirationDate ? ExpirationDate : null,
						             UsePassword ? Password : null);

					// Success is judged by a non-blank AccessKey, but ShareLink is the value that
					// is copied and shown; on failure nothing is shown and only IsBusy is cleared.
					if (result != null && !string.IsNullOrWhiteSpace (result.AccessKey)) {
						var clipboard = DependencyService.Get<IClipboard> ();
						clipboard.SetText (result.ShareLink);
						await 
						UserDialogs.Instance.AlertAsync (result.ShareLink,
							Branding.Texts.AlertCopiedToClipboardTitle,
							Branding.Texts.ButtonTextOK);
						// IsBusy is cleared before closing, and the line after the block clears it
						// again on every path.
						IsBusy = false;
						CloseCommand.Execute (result);
					}
					IsBusy = false;
				}));
			}
		}

		/// <summary>
		/// Returns false and shows an alert when MailRecipients is blank or the whole string fails
		/// emailRegex. The match is case-insensitive with a 250 ms timeout, after which Regex
		/// throws RegexMatchTimeoutException.
		/// </summary>
		bool validMailRecipients()
		{
			if (string.IsNullOrWhiteSpace (MailRecipients) || !Regex.IsMatch (MailRecipients, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds (250))) {
				UserDialogs.Instance.Alert (Branding.Texts.CreateSharePageTextAlertInvalidRecipientMail, Branding.Texts.CreateSharePageTitleAlertInvalidRecipientMail, Branding.Texts.ButtonTextOK);
				return false;
			}
			return true;
		}
	}
}
