/*
 * Account and upload operations of the remote service, all talking to the secure data space server
 * at HostUri. Most methods first post the "Update_Timer" message, then build a new service client,
 * fetch a token through GetTokenAsync and make one server call. Account methods check connectivity
 * and report failure as null or false, sometimes with an alert. Upload methods share
 * _fileUploadResponse, so InitFileUpload must succeed before UpdateFileUpload or CancelFileUpload;
 * without it they throw ArgumentNullException. Upload errors pass through HandleGeneralExceptions
 * and then HandleUnknownException.
 */
namespace ALDEFEN.Mobile.Clients.SDS
{
	using System;
	using System.Threading.Tasks;
	using Plugin.Connectivity;
	using ALDEFEN.Mobile.Helpers;
	using ALDEFEN.SecureDataSpace.Client.Exceptions;
	using ALDEFEN.SecureDataSpace.Client.Models;
	using ALDEFEN.SecureDataSpace.Client.Services;
	using Xamarin.Forms;
	using User = ALDEFEN.Mobile.User;

	public partial class DefaultRemoteService : IRemoteService
	{
		/// <summary>
		/// Maps the server's UserAccount onto the app's own User model. A null result means the
		/// device was offline or some step threw, including the token fetch. In that case the
		/// message is only logged and never shown to the user.
		/// </summary>
		public async Task<User> GetUser()
		{
            MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            Log.Track("Enter GetUser");

            User user = new User();

            try
			{
                if (CrossConnectivity.Current.IsConnected)
                {
                    UserAccount userAccount = null;

                    var userService = new ALDEFEN.SecureDataSpace.Client.Services.User(this.HostUri);
                    var token = await this.GetTokenAsync();
                    userAccount = await userService.GetUserAccount(token).ConfigureAwait(false);

                    user.ID = (long)userAccount.Id;
                    // The e-mail address becomes the username, and the first name goes into Name,
                    // not into a first-name field.
                    user.Username = userAccount.EMail;
                    user.LastName = userAccount.LastName;
                    user.Name = userAccount.FirstName;
                    user.NeedsToAcceptEULA = userAccount.NeedsToAcceptEULA;
                    user.NeedsToChangePassword = userAccount.NeedsToChangePassword;
                    user.NeedsToChangeUserName = userAccount.NeedsToChangeUserName;
                }
                else
                {
                    user = null;
                }
			}
			catch (Exception exception)
			{
                Log.Track(exception.Message);
                user = null;
			}

            Log.Track("Exit GetUser");
            return user;
        }

        /// <summary>
        /// Returns the server model unchanged, with no mapping. It stays null when offline or when
        /// any call throws, and the exception message is only logged.
        /// </summary>
        public async Task<UserAccount> GetUserAccount()
        {
            MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            Log.Track("Enter GetUserAccount");

            UserAccount userAccount = null;

            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var userService = new ALDEFEN.SecureDataSpace.Client.Services.User(this.HostUri);
                    var token = await this.GetTokenAsync();
                    userAccount = await userService.GetUserAccount(token).ConfigureAwait(false);
                    Log.Track("Exit GetUserAccount");
                }
            }
            catch (Exception exception)
            {
                Log.Track(exception.Message);
            }

            Log.Track("Exit GetUserAccount");
            return userAccount;
        }

		/// <summary>
		/// Callers get only a success flag, never the account the server sends back. True means the
		/// call completed without throwing.
		/// </summary>
		public async Task<bool> SetUserAccount(UserAccount userAccount)
		{
			MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            Log.Track("Enter SetUserAccount");

			try
			{
                // When offline, nothing is sent and false is returned.
                if (CrossConnectivity.Current.IsConnected)
                {
                    var userService = new ALDEFEN.SecureDataSpace.Client.Services.User(this.HostUri);
                    var token = await this.GetTokenAsync();
                    userAccount = await userService.SetUserAccount(token, userAccount).ConfigureAwait(false);
                    Log.Track("Exit SetUserAccount");
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
			{
                Log.Track(ex.Message);

                // After ConfigureAwait(false) the catch may run off the UI thread, so the alert is
                // marshalled onto the main thread before the dialog is shown.
                Device.BeginInvokeOnMainThread(() =>
				{
					var badRequestException = ex as BadRequestException;
					// A BadRequestException shows its DebugInfo text, and any other exception
					// shows its Message, under the branded error title and OK button.
					Acr.UserDialogs.UserDialogs.Instance.Alert(badRequestException != null ? badRequestException.DebugInfo : ex.Message, Branding.Texts.AlertTextErrorTitle, Branding.Texts.ButtonTextOK);
				});

				return false;
			}

            Log.Track("Exit SetUserAccount");
            return true;
		}

		/// <summary>
		/// Sends the old and new password with the current token. Any exception raises the same
		/// main-thread alert as SetUserAccount and returns false.
		/// </summary>
		public async Task<bool> SetPassword(string oldPassword, string newPassword)
		{
			MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            Log.Track("Enter SetPassword");

			try
			{
                // As with SetUserAccount, being offline returns false without changing the
                // password.
                if (CrossConnectivity.Current.IsConnected)
                {
                    var userService = new ALDEFEN.SecureDataSpace.Client.Services.User(this.HostUri);
                    var token = await this.GetTokenAsync();
                    await userService.SetPassword(token, oldPassword, newPassword);
                    Log.Track("Exit SetPassword");
                }
                else
                {
                    return false;
                }
			}
			catch (Exception ex)
			{
                Log.Track(ex.Message);

                Device.BeginInvokeOnMainThread(() =>
				{
					var badRequestException = ex as BadRequestException;
					Acr.UserDialogs.UserDialogs.Instance.Alert(badRequestException != null ? badRequestException.DebugInfo : ex.Message, Branding.Texts.AlertTextErrorTitle, Branding.Texts.ButtonTextOK);
				});

				return false;
			}

            Log.Track("Exit SetPassword");
            return true;
		}

		/// <summary>
		/// Needs no token, because it goes through the Authentication service with just the
		/// username. The return value only says whether the request was sent without an exception.
		/// </summary>
		public async Task<bool> RequestPasswordReset(string username)
		{
            MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

            Log.Track("Enter RequestPasswordReset");

            try
            {
              // Offline returns false here too, as nothing was sent, and no error is shown for a
              // failed request.
              if (CrossConnectivity.Current.IsConnected)
              {
                    // The device culture's two-letter ISO code is sent so the server can use that
                    // language, for example "en" for an English culture.
                    var userlanguage = DependencyService.Get<ICultureService>().GetCurrentCulture().TwoLetterISOLanguageName;

                    var authService = new Authentication(this.HostUri);
                    await authService.RequestPasswordReset(username, userlanguage);
              }
              else
              {
                    return false;
              }
            }
            catch (Exception ex)
            {
                Log.Track(ex.Message);
                Log.Track("Exit RequestPasswordReset");
                return false;
            }

            Log.Track("Exit RequestPasswordReset");
            return true;
		}

        /// <summary>
        /// Local cleanup runs before the server call. If deleting the stored user throws, the
        /// session data is not cleared and Logout is not reached. Failures are logged as warnings
        /// under the step name "Logout" and are never rethrown.
        /// </summary>
        public async Task LogoutAsync()
        {
            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                // delete user repo
                await _userRepository.DeleteCurrentUserAsync().ConfigureAwait(false);

                // clear settings
                Settings.ClearSessionData();

                // call api and let tokensystem do the rest
                var userClient = new ALDEFEN.SecureDataSpace.Client.Services.User(this.HostUri);
                userClient.Logout(Settings.TokenSettings);
            }
            catch (Exception ex)
            {
                const string ProgressStep = "Logout";
                Log.Write(ex, Xamarin.Insights.Severity.Warning, ProgressStep);
            }
        }

        /// <summary>
        /// Opens a server-side upload session and keeps both the NodesFiles client and its response
        /// in fields for the later chunk and cancel calls. The optional expiry is passed through
        /// ToExpiration first. On a handled failure the method returns null.
        /// </summary>
        public async Task<CreateFileUploadResponse> InitFileUpload(int parentId, string fileName, Classification classification, long? size, DateTime? expireAt, string notes)
        {
            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                this._uploadService = new NodesFiles(this.HostUri);

                var token = await this.GetTokenAsync().ConfigureAwait(false);

                this._fileUploadResponse = await this._uploadService.CreateFileUpload(token, parentId, fileName, classification, size, ToExpiration(expireAt), notes).ConfigureAwait(false);
                return this._fileUploadResponse;
            }
            catch (Exception ex)
            {
                if (!this.HandleGeneralExceptions(ex))
                {
                    var badRequestEx = ex as ALDEFEN.SecureDataSpace.Client.Exceptions.BadRequestException;
                    // A BadRequestException with HTTP status 406 is the one failure rethrown to
                    // the caller. Every other error not handled by HandleGeneralExceptions shows
                    // the upload-failed texts and returns null.
                    if (badRequestEx != null && badRequestEx.HttpStatusCode == 406)
                    {
                        throw ex;
                    }

                    this.HandleUnknownException(Branding.Texts.RemoteErrorUploadFailedTextMessage, Branding.Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Sends one chunk, the given bytes for the given range, to the UploadId from the last
        /// successful InitFileUpload. Each call creates a new NodesFiles client and fetches a fresh
        /// token, so chunks do not depend on the client stored earlier.
        /// </summary>
        public async Task<bool> UpdateFileUpload(byte[] bytes, Range range)
        {
            if (this._fileUploadResponse == null)
            {
                throw new ArgumentNullException("fileUploadResponse", "You have to call InitFileUpload in advanced!");
            }

            try
            {
                // Unlike the other methods, this one records activity through the PIN view model
                // with true instead of posting "Update_Timer".
                App.PinViewModel.UpdateLastActivity(true);
                this._uploadService = new NodesFiles(this.HostUri);

                var token = await this.GetTokenAsync().ConfigureAwait(false);

                await this._uploadService.UploadFile(token, this._fileUploadResponse.UploadId, bytes, range).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                if (!this.HandleGeneralExceptions(ex))
                {
                    this.HandleUnknownException(Branding.Texts.RemoteErrorUploadFailedTextMessage, Branding.Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Cancels the session identified by the stored UploadId and returns true once the server
        /// call completes. _fileUploadResponse is not cleared here, so later chunk or cancel calls
        /// still pass the null check.
        /// </summary>
        public async Task<bool> CancelFileUpload()
        {
            if (this._fileUploadResponse == null)
            {
                throw new ArgumentNullException("fileUploadResponse", "You have to call InitFileUpload in advanced!");
            }

            try
            {
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

                var token = await this.GetTokenAsync().ConfigureAwait(false);

                await new NodesFiles(this.HostUri).CancelFileUpload(token, this._fileUploadResponse.UploadId).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                if (!this.HandleGeneralExceptions(ex))
                {
                    this.HandleUnknownException(Branding.Texts.RemoteErrorUploadFailedTextMessage, Branding.Texts.RemoteErrorUploadFailedTextTitle, ex);
                }
            }

            return false;
        }
	}
}
