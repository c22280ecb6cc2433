/*
 * Every REST call goes through one private SendAsync. It builds a new handler and HttpClient per
 * request from the shared Proxy and CancellationToken, with a 100-second timeout unless one is
 * given, plus optional Range and token headers. The public helpers only choose the HTTP method and
 * wrap a body as JSON or raw bytes. For typed results they deserialize the buffered response text
 * with Json.NET. A response that is not a success never reaches them, because SendAsync throws
 * first.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Internals.Models;
using ALDEFEN.SecureDataSpace.Client.Models;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Services
{
    /// <summary>
    /// Sends the services' requests: paths are resolved against the host URI, a token other than
    /// null or empty goes in the AuthTokenHeader header, bodies are JSON, and a non-success status
    /// is thrown as a BadRequestException filled from the server's error body.
    /// </summary>
    internal class HttpClientEx
    {
        internal const string AuthTokenHeader = "X-Auth-Token";

        /// <summary>
        /// Read on every request, so a change applies to the next call. Null turns proxy use off
        /// entirely instead of falling back to a system proxy.
        /// </summary>
        public IWebProxy Proxy { get; set; }

        /// <summary>
        /// Passed to every send. Once it is cancelled, every later call through this instance fails
        /// with an OperationCanceledException until the property is replaced.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        public async Task<T> ReadAsAsync<T>(Uri host, string path, string token = null, Range range = null)
        {
            var response = await SendAsync(HttpMethod.Get, host, path, token, null, range).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Sends no token and does no deserialization, returning the body text as received.
        /// </summary>
        public async Task<string> ReadAsStringAsync(Uri host, string path)
        {
            var response = await SendAsync(HttpMethod.Get, host, path, null, null).ConfigureAwait(false);
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the whole buffered body. With a range this is only the part the server sends
        /// back.
        /// </summary>
        public async Task<byte[]> ReadAsByteArrayAsync(Uri host, string path, string token = null, Range range = null)
        {
            var response = await SendAsync(HttpMethod.Get, host, path, token, null, range).ConfigureAwait(false);
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Only the status matters: a success completes the Task, anything else throws, and the
        /// response is discarded.
        /// </summary>
        public Task HeadAsync(Uri host, string path, string token)
        {
            return SendAsync(HttpMethod.Head, host, path, token, null);
        }

        public Task DeleteAsync(Uri host, string path, string token)
        {
            return SendAsync(HttpMethod.Delete, host, path, token, null);
        }

        public Task DeleteAsync<TRequest>(Uri host, string path, string token, TRequest body)
        {
            return SendAsync(HttpMethod.Delete, host, path, token, Json(body));
        }

        public Task PostAsJsonAsync(Uri host, string path, string token)
        {
            return SendAsync(HttpMethod.Post, host, path, token, null);
        }

        public Task PostAsJsonAsync<TRequest>(Uri host, string path, string token, TRequest body)
        {
            return SendAsync(HttpMethod.Post, host, path, token, Json(body));
        }

        /// <summary>
        /// This has the same number of type arguments as the TRequest overload above but takes no
        /// body. One type argument with three arguments means a typed response; with four it means
        /// a request body and no result.
        /// </summary>
        public Task<TResponse> PostAsJsonAsync<TResponse>(Uri host, string path, string token)
        {
            return SendAsAsync<TResponse>(HttpMethod.Post, host, path, token, null);
        }

        public Task<TResponse> PostAsJsonAsync<TResponse, TRequest>(Uri host, string path, string token, TRequest body)
        {
            return SendAsAsync<TResponse>(HttpMethod.Post, host, path, token, Json(body));
        }

        public Task PutAsJsonAsync<TRequest>(Uri host, string path, string token, TRequest body)
        {
            return SendAsync(HttpMethod.Put, host, path, token, Json(body));
        }

        /// <summary>
        /// Only this PUT and PutAsync let a caller change the timeout; every other call uses 100
        /// seconds.
        /// </summary>
        public Task<TResponse> PutAsJsonAsync<TResponse, TRequest>(Uri host, string path, string token, TRequest body, TimeSpan? timeout = null)
        {
            return SendAsAsync<TResponse>(HttpMethod.Put, host, path, token, Json(body), timeout);
        }

        public Task<TResponse> PutAsync<TResponse>(Uri host, string path, string token, TimeSpan? timeout = null)
        {
            return SendAsAsync<TResponse>(HttpMethod.Put, host, path, token, null, timeout);
        }

        /// <summary>
        /// Posts the first count bytes (all without a count) as the raw body; the range goes out
        /// as "Content-Range: bytes Offset-Limit/Total", or "bytes Offset-Limit/*" without a total.
        /// </summary>
        public Task PostAsByteArrayAsync(Uri host, string path, string token, byte[] bytes, Range range, int? count = null)
        {
            // A count above bytes.Length makes ByteArrayContent throw ArgumentOutOfRangeException.
            // Example: Offset 0, Limit 1023 and Total 4096 send bytes 0-1023/4096, and a missing
            // Offset or Limit is sent as 0.
            var content = new ByteArrayContent(bytes, 0, count ?? bytes.Length);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            if (range != null)
                content.Headers.ContentRange = range.Total.HasValue
                    ? new ContentRangeHeaderValue(range.Offset ?? 0, range.Limit ?? 0, range.Total.Value)
                    : new ContentRangeHeaderValue(range.Offset ?? 0, range.Limit ?? 0);
            return SendAsync(HttpMethod.Post, host, path, token, content);
        }

        /// <summary>
        /// A null body becomes the JSON literal null, still sent as UTF-8 application/json.
        /// </summary>
        private static HttpContent Json(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Typed calls never send a Range header.
        /// </summary>
        private async Task<T> SendAsAsync<T>(HttpMethod method, Uri host, string path, string token, HttpContent content, TimeSpan? timeout = null)
        {
            var response = await SendAsync(method, host, path, token, content, null, timeout).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// The client, its handler and the request (with the content it carries) are disposed when
        /// this returns, so each HttpContent can be sent only once. The response is not disposed
        /// and stays readable because its body was buffered.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, Uri host, string path, string token, HttpContent content, Range range = null, TimeSpan? timeout = null)
        {
            var handler = new HttpClientHandler { Proxy = Proxy, UseProxy = Proxy != null };
            // A timeout surfaces as a TaskCanceledException, the same as a cancellation.
            using (var client = new HttpClient(handler) { Timeout = timeout ?? TimeSpan.FromSeconds(100) })
            using (var request = new HttpRequestMessage(method, new Uri(host, path)) { Content = content })
            {
                // Null or empty tokens add no header, which lets the same path serve calls made
                // without a login.
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add(AuthTokenHeader, token);
                // The Limit is inclusive, as in the HTTP Range header.
                if (range != null)
                    request.Headers.Range = new RangeHeaderValue(range.Offset, range.Limit);

                var response = await client.SendAsync(request, CancellationToken).ConfigureAwait(false);
                // The body must be buffered before the client is disposed at the end of the using
                // block, or callers could not read it afterwards. It also means a whole download
                // is held in memory.
                await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return response;

                // A body that is not JSON, or is the literal null, falls back to an empty
                // BadRequestResponse, so status and message come from the HTTP response itself.
                // For example, a 404 with an HTML body throws with HttpStatusCode 404 and the
                // reason phrase.
                var error = TryRead(await response.Content.ReadAsStringAsync().ConfigureAwait(false)) ?? new BadRequestResponse();
                // Values from the server's body win where present; DebugInfo and ErrorCode only
                // ever come from the body.
                throw new BadRequestException
                {
                    HttpStatusCode = error.HttpStatusCode ?? (int)response.StatusCode,
                    Message = error.Message ?? response.ReasonPhrase,
                    DebugInfo = error.DebugInfo,
                    ErrorCode = error.ErrorCode
                };
            }
        }

        private static BadRequestResponse TryRead(string body)
        {
            // Only JsonException is caught, which covers malformed text and values that do not fit
            // the model; any other exception propagates.
            try
            {
                return JsonConvert.DeserializeObject<BadRequestResponse>(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
