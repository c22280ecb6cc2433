using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Services;

namespace ALDEFEN.SecureDataSpace.Client
{
  /// <summary>
  /// Client for reading and changing the inbox upload settings. Every constructor funnels into
  /// BaseService with CancellationToken.None and a null proxy as defaults, and the string and Uri
  /// overloads mirror each other.
  /// </summary>
  public class InboxSettings : BaseService, IInboxSettings
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    public InboxSettings(string hostUri)
      : this(hostUri, CancellationToken.None)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="cancellationToken">The cancellation token for cancelling requests</param>
    public InboxSettings(string hostUri, CancellationToken cancellationToken)
      : this(hostUri, cancellationToken, null)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="proxy">The proxy used to send HTTP requests</param>
    public InboxSettings(string hostUri, IWebProxy proxy)
      : this(hostUri, CancellationToken.None, proxy)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="cancellationToken">The cancellation token for cancelling requests</param>
    /// <param name="proxy">The proxy used to send HTTP requests</param>
    public InboxSettings(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
      : base(hostUri, cancellationToken, proxy)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    public InboxSettings(Uri hostUri)
      : this(hostUri, CancellationToken.None)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="cancellationToken">The cancellation token for cancelling requests</param>
    public InboxSettings(Uri hostUri, CancellationToken cancellationToken)
      : this(hostUri, cancellationToken, null)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="proxy">The proxy used to send HTTP requests</param>
    public InboxSettings(Uri hostUri, IWebProxy proxy)
      : this(hostUri, CancellationToken.None, proxy)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="hostUri">The API endpoint uri (e.g. http://api.service.example/webservice/v1.0)</param>
    /// <param name="cancellationToken">The cancellation token for cancelling requests</param>
    /// <param name="proxy">The proxy used to send HTTP requests</param>
    public InboxSettings(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
      : base(hostUri, cancellationToken, proxy)
    {
    }

    /// <summary>
    /// <para>Gets all current inbox settings which are visible to the current user.</para>
    /// <para>If the current user is for example the log-in user of a small company, he will only be able to see the inbox
    /// settings of himself</para>
    /// </summary>
    /// <param name="authenticationToken">The authentication token of the user to get the inbox settings for</param>
    /// <returns>An object containing all settings infos</returns>
    public async Task<InboxSettingsData> GetSettings(string authenticationToken)
    {
      // Null, empty and whitespace-only tokens are all rejected here with ArgumentNullException,
      // even when the value is not null, before any HTTP call is made.
      if (string.IsNullOrWhiteSpace(authenticationToken))
        throw new ArgumentNullException("authenticationToken");

      string requestUri = ApiRequestUri.InboxSettings.GetSettings;

      // ConfigureAwait(false) keeps the continuation off the caller's synchronization context, so
      // a caller that blocks on this task from a UI thread does not deadlock.
      return await HttpClientEx.ReadAsAsync<InboxSettingsData>(HostUri, requestUri, authenticationToken, null).ConfigureAwait(false);
    }

    /// <summary>
    /// Updates the inbox settings according to the specified values
    /// </summary>
    /// <param name="authenticationToken">The authentication token of the user to update the inbox settings for</param>
    /// <param name="locked">Indicates if the customer can change the settings himself</param>
    /// <param name="maxNumberOfFiles">The max number of allowed files in one upload</param>
    /// <param name="maxFileSizeMB">The max file size in MB of one file in one upload</param>
    public async Task UpdateSettings(string authenticationToken, int maxNumberOfFiles, int maxFileSizeMB, bool locked)
    {
      // The token is validated before the numeric arguments, so a call with both a blank token and
      // a negative count reports the token.
      if (string.IsNullOrWhiteSpace(authenticationToken))
        throw new ArgumentNullException("authenticationToken");

      // Zero passes this check and is sent as given; only negative counts are rejected before any
      // request is made.
      if (maxNumberOfFiles < 0)
        throw new ArgumentOutOfRangeException("maxNumberOfFiles");

      // Same rule as the file count: zero is allowed and negative sizes throw. The value is in
      // megabytes, so 25 means 25 MB per file.
      if (maxFileSizeMB < 0)
        throw new ArgumentOutOfRangeException("maxFileSizeMB");

      string requestUri = ApiRequestUri.InboxSettings.UpdateSettings;

      // The argument order (files, size, locked) differs from the order of the setters below;
      // match by name when editing.
      UpdateInboxSettingsRequest requestData = new UpdateInboxSettingsRequest();
      requestData.Locked = locked;
      requestData.MaxFileSizeMB = maxFileSizeMB;
      requestData.MaxNumberOfFiles = maxNumberOfFiles;

      // The PUT returns no content that this method reads, so the task completes with no result
      // once the call finishes.
      await HttpClientEx.PutAsJsonAsync(HostUri, requestUri, authenticationToken, requestData).ConfigureAwait(false);
    }
  }

  /// <summary>
  /// Request body for UpdateSettings. Callers outside the assembly cannot set its properties, so it
  /// is filled only by InboxSettings.UpdateSettings.
  /// </summary>
  public class UpdateInboxSettingsRequest
  {
    /// <summary>
    /// The wire names carry an "inbox" prefix that the property names drop; renaming either side
    /// changes what the server receives.
    /// </summary>
    [JsonProperty("inboxMaxNumberOfFiles")]
    internal int MaxNumberOfFiles { get; set; }

    /// <summary>
    /// Json.NET writes these internal properties because each carries an explicit JsonProperty
    /// attribute; without the attribute it would skip non-public members and the PUT body would
    /// lack the settings.
    /// </summary>
    [JsonProperty("inboxMaxFileSizeMB")]
    internal int MaxFileSizeMB { get; set; }

    [JsonProperty("locked")]
    internal bool Locked { get; set; }
  }

  public class RegisterOnlineCustomerRequest
  {
    /// <summary>
    /// Gets or sets the upload key to register the customer for
    /// </summary>
    [JsonProperty("uploadKey")]
    public string UploadKey { get; set; }

    /// <summary>
    /// Gets or sets the customer title
    /// </summary>
    [JsonProperty("title")]
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the email address (this is also the user's name)
    /// </summary>
    [JsonProperty("emailAddress")]
    public string EmailAddress { get; set; }

    /// <summary>
    /// Gets or sets the salutation of the new user
    /// </summary>
    [JsonProperty("salutation")]
    public string Salutation { get; set; }

    /// <summary>
    /// Gets or sets the first name of the new user
    /// </summary>
    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the new user's password
    /// </summary>
    [JsonProperty("password")]
    public string Password { get; set; }

    /// <summary>
    /// Gets or sets the last name of the new user
    /// </summary>
    [JsonProperty("lastName")]
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the language the user prefers
    /// </summary>
    [JsonProperty("language")]
    public string Language { get; set; }
  }

  /// <summary>
  /// Size is nullable, so it can be left unset when the file size is not known.
  /// </summary>
  public class InboxUploadRequest
  {
    /// <summary>
    /// Gets or sets the upload key of the upload
    /// </summary>
    [JsonProperty("uploadKey")]
    public string UploadKey { get; set; }

    /// <summary>
    /// Gets or sets the name of the file to upload
    /// </summary>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the size of the file to upload
    /// </summary>
    [JsonProperty("size")]
    public int? Size { get; set; }

    /// <summary>
    /// Gets or sets notes of the upload
    /// </summary>
    [JsonProperty("notes")]
    public string Notes { get; set; }
  }
}
