/*
 * Wraps a server's share endpoints for two kinds of share: download shares, created for a file,
 * and upload shares, created on a target. Each kind has list, create, get and delete calls. Every
 * public method first rejects a blank authentication token, then builds a relative URL from
 * ApiRequestUri templates and passes it with HostUri and the token to HttpClientEx. Each call that
 * returns shares then sets every share's ShareLink from its AccessKey. The link comes from an
 * ApiConstants template and a base URL cut from HostUri, which the constructors hand to the base
 * service along with an optional cancellation token and proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using ALDEFEN.SecureDataSpace.Client.Contracts.Services;
using ALDEFEN.SecureDataSpace.Client.Helpers;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Internals.Services;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Services
{
    public class Shares : BaseService, IShares
    {
        #region ### Constructors ###

        /// <summary>
        /// The shorter overloads fill in an empty CancellationToken, which can never be cancelled,
        /// and a null proxy. They then chain to the three-argument constructor for the same host
        /// type.
        /// </summary>
        public Shares(string hostUri) : this(hostUri, new CancellationToken(), null)
        {
            
        }

        public Shares(string hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null)
        {
            
        }

        public Shares(string hostUri, IWebProxy proxy) : this(hostUri, new CancellationToken(), proxy)
        {
            
        }

        /// <summary>
        /// Only the two three-argument constructors reach the base service, so string and Uri hosts
        /// differ here in nothing but the base overload they pick.
        /// </summary>
        public Shares(string hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
            
        }

        public Shares(Uri hostUri) : this(hostUri, new CancellationToken(), null)
        {
            
        }

        public Shares(Uri hostUri, CancellationToken cancellationToken) : this(hostUri, cancellationToken, null)
        {
            
        }

        public Shares(Uri hostUri, IWebProxy proxy) : this(hostUri, new CancellationToken(), proxy)
        {
            
        }

        public Shares(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy) : base(hostUri, cancellationToken, proxy)
        {
            
        }

        #endregion

        /// <summary>
        /// Lists download shares, optionally filtered by user, sorted and paged. A blank userId or
        /// sort is left out of the query rather than sent empty.
        /// </summary>
        public async Task<BaseList<DownloadShare>> GetDownloadShares(string authenticationToken, string userId, string sort = default(string), Range range = default(Range))
	    {
	        // Only the token is mandatory. Whitespace counts as missing and throws
	        // ArgumentNullException even though the value itself is not null.
	        if (String.IsNullOrWhiteSpace(authenticationToken))
	            throw new ArgumentNullException("authenticationToken");

	        // Query pairs are gathered first so the loop below can join however many are present.
	        // An empty dictionary means no query string at all.
	        var parameters = new Dictionary<string, object>();

	        if (!String.IsNullOrWhiteSpace(userId))
	            parameters.Add("user_id", userId);
	        if (!String.IsNullOrWhiteSpace(sort))
	            parameters.Add("sort", sort);

	        // The range is validated before its parts are read. A null range adds no paging, and
	        // Offset and Limit are each added only when set, so a range with only Limit 10 sends
	        // limit=10 alone.
	        ValidationHelper.ValidateRange(range);
	        if (range != null)
	        {
	            if (range.Offset != null)
	                parameters.Add("offset", range.Offset);
	            if (range.Limit != null)
	                parameters.Add("limit", range.Limit);
	        }

            var urlToGetData = ApiRequestUri.Shares.GetDownloadShares;
            if (parameters.Any())
	        {
	            // Pairs are joined as key=value, and the counter i stops an & from following the
	            // last pair. For example, user_id 7 and limit 10 give ?user_id=7&limit=10, in the
	            // dictionary's enumeration order. Only values are escaped; the keys are fixed
	            // literals.
	            urlToGetData += "?";
	            var i = 1;
	            foreach (var parameter in parameters)
	            {
	                urlToGetData += parameter.Key;
	                urlToGetData += "=";
	                urlToGetData += Uri.EscapeUriString(parameter.Value.ToString());
	                if (parameters.Count != i)
	                    urlToGetData += "&";
	                i++;
	            }
	        }

            // Every call here is awaited with ConfigureAwait(false), so the rest of the method
            // need not resume on the caller's context.
            var results = await HttpClientEx.ReadAsAsync<BaseList<DownloadShare>>(HostUri, urlToGetData, authenticationToken)
                                            .ConfigureAwait(false);
	        // A response with null Items is returned as is, since there is nothing to link.
	        // Otherwise each share gets its ShareLink from its AccessKey.
	        if (results.Items == null)
	            return results;
	    
            foreach (var downloadShare in results.Items)
                downloadShare.ShareLink = GetDownloadShareLink(downloadShare.AccessKey);

            return results;
	    }

        /// <summary>
        /// Creates a download share for a file. Mail, expiration, password and download cap go into
        /// the request body, and the returned share gets its ShareLink.
        /// </summary>
        public async Task<DownloadShare> CreateDownloadShare(string authenticationToken, int fileId, bool notifyCreator, bool sendMail,
                                                             string mailRecipients = default(string), string mailSubject = default(string), string mailBody = default(string),
                                                             Expiration expiration = default(Expiration), string password = default(string), int? maxDownloads = default(int?))
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");
            // A null maxDownloads means no cap and passes, because a lifted comparison with null
            // is false. A value of 0 or a negative count such as -3 throws before any request is
            // made.
            if (maxDownloads <= 0 && maxDownloads != null)
                throw new ArgumentOutOfRangeException("maxDownloads", "Max downloads has to be a positive integer");

            var urlToPostData = ApiRequestUri.Shares.CreateDownloadShare;
            var contents = new CreateDownloadShareRequest
                           {
                               FileId = fileId,
                               NotifyCreator = notifyCreator,
                               SendMail = sendMail,
                               MailRecipients = mailRecipients,
                               MailSubject = mailSubject,
                               MailBody = mailBody,
                               Expiration = expiration,
                               Password = password,
                               MaxDownloads = maxDownloads
                           };
            // The reply is read as a DownloadShare, and its ShareLink is set locally afterwards
            // from the download template.
            var result = await HttpClientEx.PostAsJsonAsync<DownloadShare, CreateDownloadShareRequest>(HostUri, urlToPostData, authenticationToken, contents)
                                           .ConfigureAwait(false);
            result.ShareLink = GetDownloadShareLink(result.AccessKey);

            return result;
        }

        /// <summary>
        /// Fetches one download share, with the id put into the URL template by String.Format, and
        /// adds its ShareLink just as the list call does.
        /// </summary>
        public async Task<DownloadShare> GetDownloadShare(string authenticationToken, int downloadShareId)
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var urlToGetData = String.Format(ApiRequestUri.Shares.GetDownloadShare, downloadShareId);
            var result = await HttpClientEx.ReadAsAsync<DownloadShare>(HostUri, urlToGetData, authenticationToken)
	                                       .ConfigureAwait(false);
            result.ShareLink = GetDownloadShareLink(result.AccessKey);
            return result;
        }

        /// <summary>
        /// Deletes a download share by id, with the URL built the same way as for the get call. No
        /// value comes back.
        /// </summary>
        public async Task DeleteDownloadShare(string authenticationToken, int downloadShareId)
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var urlToDeleteData = String.Format(ApiRequestUri.Shares.DeleteDownloadShare, downloadShareId);
            await HttpClientEx.DeleteAsync(HostUri, urlToDeleteData, authenticationToken)
	                          .ConfigureAwait(false);
        }

        /// <summary>
        /// Mirrors GetDownloadShares for upload shares, with the same filters, paging rules and
        /// query building. The links come from the upload template instead.
        /// </summary>
        public async Task<BaseList<UploadShare>> GetUploadShares(string authenticationToken, string userId, string sort = default(string), Range range = default(Range))
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var parameters = new Dictionary<string, object>();

            if (!String.IsNullOrWhiteSpace(userId))
                parameters.Add("user_id", userId);
            if (!String.IsNullOrWhiteSpace(sort))
                parameters.Add("sort", sort);

            ValidationHelper.ValidateRange(range);
            if (range != null)
            {
                if (range.Offset != null)
                    parameters.Add("offset", range.Offset);
                if (range.Limit != null)
                    parameters.Add("limit", range.Limit);
            }

            var urlToGetData = ApiRequestUri.Shares.GetUploadShares;
            if (parameters.Any())
            {
                urlToGetData += "?";
                var i = 1;
                foreach (var parameter in parameters)
                {
                    urlToGetData += parameter.Key;
                    urlToGetData += "=";
                    urlToGetData += Uri.EscapeUriString(parameter.Value.ToString());
                    if (parameters.Count != i)
                        urlToGetData += "&";
                    i++;
                }
            }

            var results = await HttpClientEx.ReadAsAsync<BaseList<UploadShare>>(HostUri, urlToGetData, authenticationToken)
                                            .ConfigureAwait(false);
            if (results.Items == null)
                return results;

            foreach (var uploadShare in results.Items)
                uploadShare.ShareLink = GetUploadShareLink(uploadShare.AccessKey);

            return results;
        }

        /// <summary>
        /// Creates an upload share on a target. maxSlots and maxSize carry [Optional], so callers
        /// may leave them out by naming the later arguments, and they then arrive as null. Unlike
        /// maxDownloads, no value here is range-checked before it goes into the request body.
        /// </summary>
        public async Task<UploadShare> CreateUploadShare(string authenticationToken, int targetId, string name, [Optional] long? maxSlots, [Optional] long? maxSize,
                                                         bool notifyCreator, bool sendMail, string mailRecipients = default(string), string mailSubject = default(string), string mailBody = default(string),
                                                         Expiration expiration = default(Expiration), string notes = default(string), string password = default(string), long? filesExpiryPeriod = default(long?))
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var urlToPostData = ApiRequestUri.Shares.CreateUploadShare;
            var contents = new CreateUploadShareRequest
                           {
                               TargetId = targetId,
                               Name = name,
                               MaxSlots = maxSlots,
                               MaxSize = maxSize,
                               NotifyCreator = notifyCreator,
                               SendMail = sendMail,
                               MailRecipients = mailRecipients,
                               MailSubject = mailSubject,
                               MailBody = mailBody,
                               Expiration = expiration,
                               Notes = notes,
                               Password = password,
                               FilesExpiryPeriod = filesExpiryPeriod
                           };
            // The reply is read as an UploadShare, and ShareLink is filled in afterwards from its
            // AccessKey.
            var result = await HttpClientEx.PostAsJsonAsync<UploadShare, CreateUploadShareRequest>(HostUri, urlToPostData, authenticationToken, contents)
                                           .ConfigureAwait(false);
            result.ShareLink = GetUploadShareLink(result.AccessKey);

            return result;
        }

        /// <summary>
        /// Fetches one upload share by id and adds its ShareLink, in the same way as
        /// GetDownloadShare.
        /// </summary>
        public async Task<UploadShare> GetUploadShare(string authenticationToken, int uploadShareId)
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var urlToGetData = String.Format(ApiRequestUri.Shares.GetUploadShare, uploadShareId);
            var result = await HttpClientEx.ReadAsAsync<UploadShare>(HostUri, urlToGetData, authenticationToken)
	                                       .ConfigureAwait(false);
            result.ShareLink = GetUploadShareLink(result.AccessKey);
            return result;
        }

        /// <summary>
        /// Deletes an upload share by id. Nothing is returned.
        /// </summary>
        public async Task DeleteUploadShare(string authenticationToken, int uploadShareId)
        {
            if (String.IsNullOrWhiteSpace(authenticationToken))
                throw new ArgumentNullException("authenticationToken");

            var urlToDeleteData = String.Format(ApiRequestUri.Shares.DeleteUploadShare, uploadShareId);
            await HttpClientEx.DeleteAsync(HostUri, urlToDeleteData, authenticationToken)
	                          .ConfigureAwait(false);
        }

        #region ### Private ###

        /// <summary>
        /// Fills the upload link template with the base URL and the access key. A null key is
        /// formatted by String.Format as an empty string.
        /// </summary>
        private string GetUploadShareLink(string accessKey)
        {
            return String.Format(ApiConstants.Shares.GetShareUploadLink, GetBaseUrl(), accessKey);
        }

        /// <summary>
        /// Works like GetUploadShareLink but uses the download template, so both share kinds build
        /// their links on the same base URL.
        /// </summary>
        private string GetDownloadShareLink(string accessKey)
        {
            return String.Format(ApiConstants.Shares.GetShareDownloadLink, GetBaseUrl(), accessKey);
        }

        private string GetBaseUrl()
        {
            // A host without a path keeps its slashes; only a real path is cut off.
            return HostUri.AbsolutePath == "/" ? HostUri.OriginalString.TrimEnd('/') : HostUri.OriginalString.Replace(HostUri.AbsolutePath, "");
        }

        #endregion
    }
}
