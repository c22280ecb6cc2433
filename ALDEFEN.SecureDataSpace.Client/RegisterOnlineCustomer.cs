/*
 * Registers an online customer: Register rejects missing or blank required fields, builds a
 * RegisterOnlineCustomerRequest and posts it as JSON to the registration endpoint under HostUri.
 * The eight constructors differ only in taking the host as a string or a Uri and in optionally
 * supplying a cancellation token or a proxy; each fills in defaults and reaches one of two base
 * constructors.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Internals;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.SecureDataSpace.Client.Services;

namespace ALDEFEN.SecureDataSpace.Client
{
    public class RegisterOnlineCustomer : BaseService, IRegisterOnlineCustomer
    {
        /// <summary>
        /// Omitted arguments become default(CancellationToken), which is CancellationToken.None,
        /// and a null proxy.
        /// </summary>
        public RegisterOnlineCustomer(string hostUri)
            : this(hostUri, default(CancellationToken), default(IWebProxy))
        { }

        public RegisterOnlineCustomer(string hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, default(IWebProxy))
        { }

        public RegisterOnlineCustomer(string hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        { }

        public RegisterOnlineCustomer(string hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        { }

        public RegisterOnlineCustomer(Uri hostUri)
            : this(hostUri, default(CancellationToken), default(IWebProxy))
        { }

        public RegisterOnlineCustomer(Uri hostUri, CancellationToken cancellationToken)
            : this(hostUri, cancellationToken, default(IWebProxy))
        { }

        public RegisterOnlineCustomer(Uri hostUri, IWebProxy proxy)
            : this(hostUri, default(CancellationToken), proxy)
        { }

        public RegisterOnlineCustomer(Uri hostUri, CancellationToken cancellationToken, IWebProxy proxy)
            : base(hostUri, cancellationToken, proxy)
        { }

        /// <summary>
        /// Checks run in parameter order, so the first bad field is the one named in the exception;
        /// whitespace-only counts as missing, e.g. a lastName of "  " throws ArgumentNullException
        /// although it is not null. Language and title are never checked.
        /// </summary>
        public async Task Register(string uploadKey, string mail, string salutation, string firstName, string lastName, string password, string language = "en", string title = null)
        {
            if (string.IsNullOrWhiteSpace(uploadKey))
                throw new ArgumentNullException("uploadKey");
            if (string.IsNullOrWhiteSpace(mail))
                throw new ArgumentNullException("mail");
            if (string.IsNullOrWhiteSpace(salutation))
                throw new ArgumentNullException("salutation");
            if (string.IsNullOrWhiteSpace(firstName))
                throw new ArgumentNullException("firstName");
            if (string.IsNullOrWhiteSpace(lastName))
                throw new ArgumentNullException("lastName");
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentNullException("password");

            var requestUri = ApiRequestUri.RegisterOnlineCustomer.Register;

            // With the defaults, the request carries Language "en" and a null Title.
            var request = new RegisterOnlineCustomerRequest
            {
                UploadKey = uploadKey,
                Title = title,
                EmailAddress = mail,
                Salutation = salutation,
                FirstName = firstName,
                LastName = lastName,
                Password = password,
                Language = language,
            };

            // Passes null as the third argument; the awaited call's result is not inspected, so
            // Register returns nothing on success.
            await HttpClientEx.PostAsJsonAsync(HostUri, requestUri, null, request)
                              // important to avoid deadlock in Xamarin.iOS
                              .ConfigureAwait(false);
        }
    }
}
