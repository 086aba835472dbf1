/*
 * Authenticates requests by client certificate. The Authorization scheme must be "X.509", the TLS
 * client certificate must verify, and its public key must be among those of the certificates
 * loaded from the trust configuration. On success the principal gets a role claim holding that
 * key; on failure, ErrorResult becomes a 401 carrying an X.509 challenge. ChallengeAsync wraps
 * every result so that any 401 response also advertises the scheme. Trusted certificates and keys
 * are loaded lazily, once per attribute instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Claims;
using System.Security.Principal;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.Results;
using Meldanix.Authentication.Configuration;
using Meldanix.Logging;

namespace Meldanix.Services.Attributes
{
    public class CertificateAuthenticationAttribute : System.Attribute, IAuthenticationFilter
    {
        public const string Scheme = "X.509";
        /// <summary>
        /// Shared challenge header used in every failure result.
        /// </summary>
        private static readonly AuthenticationHeaderValue challengeHeader = new AuthenticationHeaderValue(Scheme);

        private ITrustCertificateReferenceCollection trustCfg;
        private X509Certificate2Collection _trustCertificates = null;
        private HashSet<string> _trustedKeys = null;

        /// <summary>
        /// True when there is no configuration or the mode is Specific; any other mode skips
        /// authentication entirely and leaves the principal as it was.
        /// </summary>
        private bool trustIsConfigured { get { return (trustCfg != null && trustCfg.TrustMode == TrustMode.Specific) || trustCfg == null; } }
        /// <summary>
        /// With no configuration this is an empty collection, so the key set is empty and every
        /// certificate fails the trust check.
        /// </summary>
        private X509Certificate2Collection trustCertificates
        {
            get
            {
                if (_trustCertificates == null)
                {
                    if (trustCfg != null)
                        _trustCertificates = trustCfg.LoadCertificates();
                    else
                        _trustCertificates = new X509Certificate2Collection();
                }
                return _trustCertificates;
            }
        }
        /// <summary>
        /// Hex public-key strings of the trusted certificates, compared ignoring case and built
        /// from trustCertificates on first use.
        /// </summary>
        private HashSet<string> trustedKeys
        {
            get
            {
                if (_trustedKeys == null)
                {
                    _trustedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var c in trustCertificates)
                    {
                        _trustedKeys.Add(c.GetPublicKeyString());
                    }
                }
                return _trustedKeys;
            }
        }

        public CertificateAuthenticationAttribute(ITrustCertificateReferenceCollection configuration)
        {
            trustCfg = configuration;
        }

        public bool AllowMultiple { get { return false; } }

        public async System.Threading.Tasks.Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            if (trustIsConfigured)
            {
                var header = context.Request.Headers.Authorization;

                // The scheme must be X.509 in any case. The header's parameter is ignored, because
                // the credential is the TLS client certificate.
                if (header == null || !String.Equals(header.Scheme, Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    ErrorViewerWriter.WriteMessage($"Invalid Authorization header scheme '{(header != null ? header.Scheme : String.Empty)}'");
                    await failAuthentication(context);
                    return;
                }
                else
                {
                    var cert = context.Request.GetClientCertificate();

                    // Verify runs a chain validation with the default policy; an absent or failing
                    // certificate is rejected before any key comparison.
                    if (cert == null || !cert.Verify())
                    {
                        ErrorViewerWriter.WriteMessage($"Invalid client certificate. Value = '{(cert != null ? cert.ToString() : String.Empty)}'");
                        await failAuthentication(context);
                        return;
                    }

                    string key = cert.GetPublicKeyString();

                    // Trust is decided by public key alone, so a reissued certificate with the
                    // same key still matches.
                    if (!trustedKeys.Contains(key))
                    {
                        ErrorViewerWriter.WriteMessage($"Certificates did not match.");
                        await failAuthentication(context);
                        return;
                    }

                    // The role claim's value is the public key, which authorization rules can
                    // match against.
                    var claim = new Claim(ClaimTypes.Role, key);
                    var identity = new ClaimsIdentity(new[] { claim }, CertificateAuthenticationAttribute.Scheme);

                    context.Principal = new ClaimsPrincipal(identity);
                }
            }
        }

        public System.Threading.Tasks.Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            context.Result = new CertificateAuthResult(context.Result);
            return Task.FromResult(0);
        }

        private async Task failAuthentication(HttpAuthenticationContext context)
        {
            // Task.FromResult only makes the already-built result awaitable; the 401 carries the
            // X.509 challenge header.
            context.ErrorResult = await Task.FromResult(
                new UnauthorizedResult(new[] { challengeHeader }, context.Request));
        }

    }

    /// <summary>
    /// Runs the inner result and adds an X.509 WWW-Authenticate header to any 401 response; other
    /// statuses pass through unchanged.
    /// </summary>
    public class CertificateAuthResult : IHttpActionResult
    {
        private readonly IHttpActionResult next;

        internal CertificateAuthResult(IHttpActionResult next)
        {
            this.next = next;
        }

        public async Task<HttpResponseMessage> ExecuteAsync(System.Threading.CancellationToken cancellationToken)
        {
            var o = await next.ExecuteAsync(cancellationToken);
            if (o.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                o.Headers.WwwAuthenticate.Add(new AuthenticationHeaderValue(CertificateAuthenticationAttribute.Scheme));
            }
            return o;
        }
    }
}
