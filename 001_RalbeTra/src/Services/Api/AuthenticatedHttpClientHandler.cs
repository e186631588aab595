/*
 * Acts as the one shared message handler for the app's HTTP clients. It adds the static SessionId
 * as a "Session-id" header on each request and checks server certificates against pinned public
 * keys. The private constructor means Instance, built once in the static constructor, is the only
 * instance, so SessionId applies to all clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using RalbeTra.Common;

namespace RalbeTra.Services.Api
{
    public sealed class AuthenticatedHttpClientHandler : DelegatingHandler
    {
        static AuthenticatedHttpClientHandler()
        {
            // Certificate checks sit on the inner handler, so they apply to every client built
            // with Instance.
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = OnValidateCertificate
            };

            Instance = new AuthenticatedHttpClientHandler(handler);
        }

        private readonly string[] types =
        {
            "html", "text", "xml", "json", "txt", "x-www-form-urlencoded"
        };

        private AuthenticatedHttpClientHandler(HttpMessageHandler innerHandler = null) : base(
            innerHandler ?? new HttpClientHandler())
        {
        }

        public static AuthenticatedHttpClientHandler Instance { get; }

        public static string SessionId { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // No header is added while SessionId is null or empty.
            if (!string.IsNullOrEmpty(SessionId))
            {
                request.Headers.Add("Session-id", SessionId);
            }
            
            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Acceptance depends only on whether the certificate's public key hex string is in
        /// Constants.PUBLICKEYS, compared after removing spaces from each entry and upper-casing
        /// it, e.g. "ab cd" becomes "ABCD".
        /// </summary>
        private static bool OnValidateCertificate(object sender, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            var certificate2 = new X509Certificate2(certificate);
            var hostName = certificate2.GetNameInfo(X509NameType.DnsName, false);
            var z = Constants.PUBLICKEYS.Select(ps => ps.Replace(" ", null).ToUpper()).ToArray();
            if (z.Contains(certificate?.GetPublicKeyString()))
            {
                return true;
            }

            // Rejections are reported to App Center with the policy errors, the key and the host
            // name before the method returns false.
            Crashes.TrackError(new Exception("SSL Error"), new Dictionary<string, string>
            {
                {"Policy Error", sslPolicyErrors.ToString()},
                {"Certificate", certificate?.GetPublicKeyString()},
                {"HostName", hostName}
            });
            return false;
        }
        
        private bool IsTextBasedContentType(HttpHeaders headers)
        {
            if (!headers.TryGetValues("Content-Type", out var values))
            {
                return false;
            }

            var header = string.Join(" ", values).ToLowerInvariant();
            return types.Any(header.Contains);
        }
    }
}
