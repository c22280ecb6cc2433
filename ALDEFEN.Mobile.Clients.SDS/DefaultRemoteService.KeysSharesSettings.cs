/*
 * Wraps server calls for rescue key pairs, file keys, storing user file keys, creating download
 * shares, and reading inbox settings, system configuration and branding info. Each method builds a
 * new client for HostUri, gets a token from GetTokenAsync and awaits a single request. Failure
 * handling differs by method. The file-key calls pass errors to HandleGeneralExceptions and then
 * to a decryption-failed dialog. Share maps chosen bad-request codes to alerts. The settings calls
 * log the error or drop it silently, and branding falls back to fixed values. Most methods return
 * null on failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;
using Xamarin.Forms;
using static Xamarin.Insights;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public partial class DefaultRemoteService : IRemoteService
	{
		/// <summary>
		/// There is no catch here, so a failure in the token or the request reaches the caller.
		/// ConfigureAwait(false) lets the continuation resume off the captured context.
		/// </summary>
		public async Task<UserKeyPairContainer> GetRescueKeyPair(int roomId)
		{
			var client = new NodesRooms(HostUri);
			var token = await GetTokenAsync();
			return await client.GetDataRoomRescueKey(token, roomId).ConfigureAwait(false);
		}

        /// <summary>
        ///     Dekodiert das Folder-Schlüsselpaar eines Files mit dem Room-Schlüsselpaar eines Users.
        ///     Kann der Schlüssel nicht entschlüsselt werden, so wird eine Exception angeworfen.
        /// </summary>
        /// <param name="fileId">Angefordertes File</param>
        public async Task<CryptoKey> GetDataRoomFileKey(int fileId, bool rethrow = false)
		{
			try
			{
				var client = new NodesFiles(HostUri);
				var token = await GetTokenAsync();
				return await client.GetDataRoomFileKey(token, fileId).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				// When rethrow is false, the error is shown to the user and execution falls
				// through to return null. When it is true, the caller receives the exception.
				if (!rethrow)
				{
					// HandleGeneralExceptions reports whether it dealt with the exception. Only
					// when it returns false is the decryption-failed dialog shown.
					if (!HandleGeneralExceptions(e))
					{
						HandleUnknownException(Branding.Texts.CryptFileDecryptionFailedMessage, Branding.Texts.DecryptionFailedTitle, e);
					}
				}
				else
					throw e;
			}

			// This line is reached only after a handled failure, so null means no key was
			// obtained.
			return null;
		}

		public async Task<CryptoKey> GetUserFileKey(int fileId, bool rethrow = false)
		{
			try
			{
				var client = new NodesFiles(HostUri);
				var token = await GetTokenAsync();
				return await client.GetUserFileKey(token, fileId).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				// Every failure ends either in the general handler or in the decryption-failed
				// dialog, and the method then returns null.
				if (!HandleGeneralExceptions(e))
				{
					HandleUnknownException(Branding.Texts.CryptFileDecryptionFailedMessage, Branding.Texts.DecryptionFailedTitle, e);
				}
			}

			return null;
		}

		public async Task PostFileKeys(List<UserFileKeySetRequest> encryptedKeys)
		{
			try
			{
				var client = new NodesFiles(HostUri);
				var token = await GetTokenAsync();
				// Errors are caught and not rethrown, so a completed task does not show whether
				// the keys were stored.
				await client.SetUserFileKeys(token, encryptedKeys).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				if (!HandleGeneralExceptions(e))
				{
					HandleUnknownException(Branding.Texts.CryptFileDecryptionFailedMessage, Branding.Texts.DecryptionFailedTitle, e);
				}
			}
		}

        public async Task<DownloadShare> Share(int fileId, bool notifyCreator, bool sendMail, string mailRecipients, DateTime? expireAt, string password = null)
        {
            DownloadShare share = null;
            string mailSubject = Branding.Texts.ShareMailSubject;
            string mailText = Branding.Texts.ShareMailBody;
            try
            {
                // Subscribers are notified through MessagingCenter before the request starts, even
                // if the request later fails.
                MessagingCenter.Send<IRemoteService>(this, "Update_Timer");
                var client = new Shares(HostUri);
                var token = await GetTokenAsync();
                // The mail subject and body come from the branding texts, and the nullable
                // expireAt is converted by ToExpiration before sending.
                share = await client.CreateDownloadShare(token, fileId, notifyCreator, sendMail, mailRecipients, mailSubject, mailText, ToExpiration(expireAt), password);
            }
            catch (Exception ex)
            {
                if (!HandleGeneralExceptions(ex))
                {
                    // handled starts with the node-exists result, and the bad-request checks below
                    // can still set it to true.
                    bool handled = HandleNodeExistsException(ex);
                    // The bad request may arrive directly or wrapped as InnerException, and both
                    // are checked. For example, a wrapper whose inner exception has HttpStatusCode
                    // 400 and ErrorCode "-80009" leads to the no-valid-mail alert.
                    BadRequestException badRequestException = ex as BadRequestException ?? ex.InnerException as BadRequestException;
                    if (badRequestException != null && badRequestException.HttpStatusCode == 400)
                    {
                        if (badRequestException.ErrorCode == "-10002")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorPasswordNotSecureTextMessage, Branding.Texts.RemoteErrorPasswordNotSecureTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-40002")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorInvalidClassificationTextMessage, Branding.Texts.RemoteErrorInvalidClassificationTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-80006")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorShareInCryptoNotAllowedTextMessage, Branding.Texts.RemoteErrorShareInCryptoNotAllowedTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                        else if (badRequestException.ErrorCode == "-80009")
                        {
                            UserDialogs.Instance.Alert(Branding.Texts.RemoteErrorNoValidMailTextMessage, Branding.Texts.RemoteErrorNoValidMailTextTitle, Branding.Texts.ButtonTextOK);
                            handled = true;
                        }
                    }
                    // Any other error, including a 400 with an unlisted code, goes to the generic
                    // handler unless one of the earlier handlers already took it.
                    if (!handled)
                        HandleUnknownException(ex);
                }
            }
            
            // share stays null after any failure.
            return share;
        }

		public async Task<InboxSettingsData> GetInboxSettings()
		{
			try
			{
				var api = new InboxSettings(HostUri);
				var token = await GetTokenAsync();
				return await api.GetSettings(token);
			}
			catch (Exception e)
			{
				// Errors are only logged, and the method then returns null. The await above has no
				// ConfigureAwait, so it resumes on the captured context.
				Log.Write(e, Severity.Error);
			}

			return null;
		}

        /// <summary>
        ///     Loads system settings
        /// </summary>
        public async Task<Dictionary<string, string>> GetConfiguration()
		{
			try
			{
				var api = new Configuration(HostUri);
				var token = await GetTokenAsync();
				return await api.GetSystemSettings(token);
			}
			catch (Exception)
			{
				// The exception is discarded without logging, and null tells the caller the load
				// failed.
				return null;
			}
		}

		public async Task<BrandingInfo> GetBrandingInfo()
		{
			try
			{
                var publicResources = new Public(HostUri);
				var token = await GetTokenAsync();
				return await publicResources.GetBrandingInfo(token);
			}
			catch (Exception e)
			{
				Log.Write(e, Severity.Error);
			}

			// On failure the method logs the error and returns a BrandingInfo with fixed Customer
			// and Url values instead of null.
			return new BrandingInfo() { Customer = "BRANDING_CUSTOMER_ID_PLACEHOLDER", Url = "http://branding-server.example/brandingserver" };
		}
    }
}
