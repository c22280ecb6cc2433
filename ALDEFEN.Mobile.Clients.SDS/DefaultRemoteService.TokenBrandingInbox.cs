/*
 * Gets and caches authentication tokens, fetches branding data, registers online customers,
 * uploads files to an inbox and loads user key pairs, all against remote clients created per call.
 * Helpers.Settings.TokenSettings is the shared token store: the credential overload writes it only
 * on success, and both token methods return what it holds. Several calls first broadcast
 * "Update_Timer" through MessagingCenter. Remote failures are caught and become a default result
 * (empty token, minimum timestamp or null), with logging or user dialogs. Registration is the
 * exception: it lets its errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using static ALDEFEN.Mobile.Branding;
using ALDEFEN.Mobile.Models;

using Acr.UserDialogs;

using ReactiveUI;

using Xamarin.Forms;

using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;

using Xamarin;

namespace ALDEFEN.Mobile.Clients.SDS
{
  public partial class DefaultRemoteService : IRemoteService
  {
    /// <summary>
    /// With a user repository, a stored user means no network call; the cached setting is returned
    /// as it is. With no stored user, one is built from the saved settings and a fresh token, then
    /// persisted. Without a repository, the credential overload is called directly.
    /// </summary>
    public async Task<string> GetAuthenticationTokenAsync()
    {
      string token = string.Empty;
      if (_userRepository != null)
      {
        // Load User
        var user = await _userRepository.ReadCurrentUserAsync().ConfigureAwait(false);
        if (user == null)
        {
          var currentUser = new CurrentUser();
          currentUser.AuthType = Helpers.Settings.AuthenticationType;
          currentUser.UserName = Helpers.Settings.UsernameSettings;
          currentUser.Password = Helpers.Settings.PasswordSettings;
          // The overload returns the stored setting, not its local result, so a failed login
          // leaves the previous token here rather than an empty string.
          currentUser.Token = await GetAuthenticationTokenAsync(Helpers.Settings.UsernameSettings, Helpers.Settings.PasswordSettings, null, Helpers.Settings.AuthenticationType).ConfigureAwait(false);
          currentUser.TokenCreatedOn = DateTime.UtcNow;
          // Write User
          var success = await _userRepository.CreateAsync(currentUser).ConfigureAwait(false);
          // This is the value the overload just returned, so the returned token and the persisted
          // user's token match.
          token = Helpers.Settings.TokenSettings;
        }
        else
        {
          token = Helpers.Settings.TokenSettings;
        }
      }
      else
      {
        token = await GetAuthenticationTokenAsync(Helpers.Settings.UsernameSettings, Helpers.Settings.PasswordSettings, null, Helpers.Settings.AuthenticationType).ConfigureAwait(false);
      }

      // Every branch ends with the value already in settings, so this write keeps the store and
      // the return value identical.
      Helpers.Settings.TokenSettings = token;
      return token;
    }
    /// <summary>
    /// User name, password and auth type must all be non-blank, or no request is made. A blank
    /// hostUri falls back to the HostUri property. Failures are swallowed; the caller gets the last
    /// good token. Example: settings hold "abc" and the request throws, so token is empty, settings
    /// are left alone and "abc" is returned.
    /// </summary>
    public async Task<string> GetAuthenticationTokenAsync(string userName, string password, string hostUri, string authType = "sql")
    {
      var token = string.Empty;

      if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password) && !string.IsNullOrWhiteSpace(authType))
      {
        // The two-letter code of the current culture, such as "en", is sent with the login.
        var lang = DependencyService.Get<ICultureService>().GetCurrentCulture().TwoLetterISOLanguageName;

        // Avoid nulling of variable in case of error and that token is still valid

        var authentication = string.IsNullOrWhiteSpace(hostUri) ? new Authentication(HostUri) : new Authentication(hostUri);

        // The timer notice is sent only when the credentials pass the check above.
        Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");

        try
        {
          token = await authentication.GetAuthenticationToken(userName, password, lang, authType).ConfigureAwait(false);
        }
        catch (Exception)
        {
          token = string.Empty;
        }
      }
      else
      {
        token = string.Empty;
      }

      if (!string.IsNullOrWhiteSpace(token))
      {
        Helpers.Settings.TokenSettings = token;
      }

      // The description uses the hostUri argument, not the fallback; a null argument yields just
      // "HostUri:".
      var loginSpecificInformation = new Dictionary<string, string>
                                  {
                                    {"email", userName},
                                    {"description", "HostUri:"+hostUri}
                                  };

      // Fall back to a random identifier when no user name is set.
      var identifier = !string.IsNullOrWhiteSpace(userName) ? userName : Guid.NewGuid().ToString();
      // Identification runs on every call, including rejected input and failed logins.
      Insights.Identify(identifier, loginSpecificInformation);

      return Helpers.Settings.TokenSettings;
    }

  
    /// <summary>
    /// A new branding client is built from the saved server URL and product id plus the given
    /// customer id. If the request throws, the error is logged and the timestamp of
    /// DateTime.MinValue is returned, so callers get a low default instead of an exception.
    /// </summary>
    public async Task<long> GetBrandingTimestamp(string customerId)
    {
      Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");
      var timestamp = DateTime.MinValue.GetTimestamp();
      try
      {
        timestamp = await new ALDEFEN.SecureDataSpace.Client.Branding(Helpers.Settings.BrandingServerUrl, Helpers.Settings.BrandingProductId, customerId).GetTimestamp().ConfigureAwait(false);
      }
      catch (Exception e)
      {
        Log.Write(e);
      }

      return timestamp;
    }

    /// <summary>
    /// Returns null when the download throws; the exception is only logged.
    /// </summary>
    public async Task<byte[]> DownloadBrandingBundle(string customerId)
    {
      Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");
      byte[] bundle = null;
      try
      {
        bundle = await new ALDEFEN.SecureDataSpace.Client.Branding(Helpers.Settings.BrandingServerUrl, Helpers.Settings.BrandingProductId, customerId).DownloadBrandingBundle().ConfigureAwait(false);
      }
      catch (Exception e)
      {
        Log.Write(e);
      }

      return bundle;
    }

    public async Task RegisterOnlineCustomer(string uploadKey, string mail, string salutation, string name, string lastName, string password, string title)
    {
      // Each required field is checked for blank values, not only null; the title is optional.
      if (String.IsNullOrWhiteSpace(uploadKey))
      {
        // Blank strings such as " " are rejected too, under ArgumentNullException.
        throw new ArgumentNullException(nameof(uploadKey));
      }

      if (String.IsNullOrWhiteSpace(mail))
      {
        throw new ArgumentNullException(nameof(mail));
      }

      if (String.IsNullOrWhiteSpace(salutation))
      {
        throw new ArgumentNullException(nameof(salutation));
      }

      if (String.IsNullOrWhiteSpace(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      if (String.IsNullOrWhiteSpace(lastName))
      {
        throw new ArgumentNullException(nameof(lastName));
      }

      if (String.IsNullOrWhiteSpace(password))
      {
        throw new ArgumentNullException(nameof(password));
      }

      var lang = DependencyService.Get<ICultureService>().GetCurrentCulture().TwoLetterISOLanguageName;
      // Registration sends no token, only the HostUri property. Any error from Register reaches
      // the caller uncaught.
      var registerOnlineCustomer = new ALDEFEN.SecureDataSpace.Client.RegisterOnlineCustomer(HostUri);
      await registerOnlineCustomer.Register(uploadKey, mail, salutation, name, lastName, password, lang, title).ConfigureAwait(false);
    }

    /// <summary>
    /// Empty file name or upload key throws ArgumentOutOfRangeException, and empty bytes throws
    /// ArgumentNullException. After that, every failure path returns null: no host set, or an
    /// exception mapped to a dialog. A successful upload returns the node converted by ToFileData.
    /// </summary>
    public async Task<FileData> UploadToInbox(
                                            string fileName, 
                                            string uploadKey, 
                                            byte[] bytes, 
                                            IProgress<float> progress, 
                                            int? chunkSize, 
                                            int? fileSize, 
                                            string notes = null, 
                                            Classification classification = Classification.Confidential, 
                                            CancellationToken cancellationToken = default(CancellationToken)
                                           )
    {
      if (string.IsNullOrWhiteSpace(fileName))
      {
        throw new ArgumentOutOfRangeException(nameof(fileName));
      }
      if (string.IsNullOrWhiteSpace(uploadKey))
      {
        throw new ArgumentOutOfRangeException(nameof(uploadKey));
      }
      // A null array also ends in ArgumentNullException, thrown by LINQ's Any on a null source.
      if (!bytes.Any())
      {
        throw new ArgumentNullException(nameof(bytes));
      }
      if (string.IsNullOrWhiteSpace(notes))
      {
        // A blank note is replaced by the literal "notes" before upload.
        notes = "notes";
      }

      // With no host set, nothing is uploaded and no dialog is shown; null is returned.
      if (IsHostSet())
      {
        try
        {
          var uploads = new Uploads(HostUri, cancellationToken);
          var uploadedNode = await uploads.UploadFileWithProgress(CurrentFile, fileName, uploadKey, classification, bytes, progress, chunkSize, fileSize, notes).ConfigureAwait(false);
          return ToFileData(uploadedNode);
        }
        catch (Exception exception)
        {
          // If the general handler returns true, the specific mapping below is skipped.
          if (!HandleGeneralExceptions(exception))
          {
            var isHandled = false;
            // The check is an exact type match, so a subclass of BadRequestException falls through
            // to the unknown-error dialog.
            if (exception.GetType() == typeof(BadRequestException))
            {
              if ((exception as BadRequestException).HttpStatusCode == (int)HttpStatusCode.UnsupportedMediaType)
              {
                UserDialogs.Instance.Alert(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, Texts.ButtonTextOK);
                isHandled = true;
              }
              else if ((exception as BadRequestException).HttpStatusCode == (int)HttpStatusCode.Forbidden)
              {
                UserDialogs.Instance.Alert(Texts.RemoteErrorUploadFailedNoPermissionTextMessage, Texts.RemoteErrorUploadFailedNoPermissionTextTitle, Texts.ButtonTextOK);
                isHandled = true;
              }
              else if ((exception as BadRequestException).HttpStatusCode == (int)HttpStatusCode.BadRequest)
              {
                // These codes are compared with their leading minus. The codes checked after
                // Replace match with or without it; for example, "-20010" and "20010" both become
                // "20010".
                if ((exception as BadRequestException).ErrorCode == "-40755")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorInvalidNameTextMessage, Texts.RemoteErrorInvalidNameTextTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode == "-40756")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorInvalidClassificationTextMessage, Texts.RemoteErrorInvalidClassificationTextTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode.Replace("-", string.Empty) == "80000")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorUploadFailedTextMessage, Texts.RemoteErrorUploadFailedTextTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode == "-80006")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorInvalidExpirationDateTextMessage, Texts.RemoteErrorInvalidExpirationDateTextTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode == "-80007")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorMaxNameLengthTextMessage, Texts.RemoteErrorMaxNameLengthTextTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode.Replace("-",string.Empty) == "20010")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorMaximumSizeOfFilesReachedMessage, Texts.RemoteErrorMaximumSizeOfFilesReachedTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
              }
              else if ( (exception as BadRequestException).HttpStatusCode == (int)HttpStatusCode.PreconditionFailed)
              {
                // Status 412 carries upload-key and quota errors, told apart by error code.
                if ((exception as BadRequestException).ErrorCode.Replace("-", string.Empty) == "20005")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorNoCustomerFoundForUlKeyMessage, Texts.RemoteErrorNoCustomerFoundForUlKeyTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode.Replace("-", string.Empty) == "20007")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorMaximumNumberOfFilesReachedMessage, Texts.RemoteErrorMaximumNumberOfFilesReachedTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
                else if ((exception as BadRequestException).ErrorCode.Replace("-", string.Empty) == "20013")
                {
                  UserDialogs.Instance.Alert(Texts.RemoteErrorInvalidUlKeyMessage, Texts.RemoteErrorInvalidUlKeyTitle, Texts.ButtonTextOK);
                  isHandled = true;
                }
              }
              else if ((exception as BadRequestException).HttpStatusCode == 507)
              {
                // 507 is HTTP's Insufficient Storage status.
                UserDialogs.Instance.Alert(Texts.RemoteErrorNoFreeStorageTextMessage, Texts.RemoteErrorNoFreeStorageTextTitle, Texts.ButtonTextOK);
                isHandled = true;
              }
            }
            else if (exception.GetType() == typeof(TaskCanceledException) || (exception.InnerException != null && exception.InnerException.GetType() == typeof(TaskCanceledException)))
            {
              // Cancellation, thrown directly or wrapped one level deep, is silent: no dialog, and
              // null is still returned.
              isHandled = true;
            }
            if (!isHandled)
            {
              // Any case not matched above ends here with the generic upload-failed dialog. This
              // includes a 400 with an unlisted error code.
              HandleUnknownException(Texts.RemoteErrorUploadFailedTextTitle, Texts.RemoteErrorUploadFailedTextMessage, exception);
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Gets a token through GetTokenAsync and asks a new User service at HostUri for the key pair.
    /// Errors go first to the general handler, then to the unknown-error handler, and null is
    /// returned.
    /// </summary>
    public async Task<UserKeyPairContainer> GetUserKeys()
    {
      Xamarin.Forms.MessagingCenter.Send<IRemoteService>(this, "Update_Timer");
      try
      {
        var userService = new ALDEFEN.SecureDataSpace.Client.Services.User(HostUri);
        var token = await GetTokenAsync();
        return await userService.GetUserKeys(token).ConfigureAwait(false);
      }
      catch (Exception exception)
      {
        if (!HandleGeneralExceptions(exception))
        {
          HandleUnknownException(exception);
        }
      }
      return null;

    }
  }
}
