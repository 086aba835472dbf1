/*
 * Fetches and caches the issuer and RSA signing keys from each identity provider's OpenID Connect
 * discovery document, for checking JWT signatures and issuers. GetIdpDiscoveryDocumentDetailsAsync
 * looks in a concurrent dictionary first. On a miss it downloads the document, turns each RSA JSON
 * Web Key into an RsaSecurityKey through getSecurityKey and createRsaSecurityKey, and stores the
 * results in an IdpClient. A failed download is not cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Meldanix.Authentication.Configuration;
using Meldanix.Logging;
using IdentityModel;
using IdentityModel.Client;
using IdentityModel.Jwk;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using JsonWebKey = IdentityModel.Jwk.JsonWebKey;

namespace Meldanix.AccessTokenValidation
{
    /// <summary>
    /// A singleton class used to cache the discovery documents used to validate access tokens.
    /// </summary>
    internal class SSODiscoveryDocumentCache
    {
        static SSODiscoveryDocumentCache _instance = null;
        /// <summary>
        /// Keyed by the settings' IdP string exactly as given, while the request address is
        /// lowercased, so two spellings that differ only in case get separate entries.
        /// </summary>
        ConcurrentDictionary<string, IdpClient> _idpClientStoreCache;
        static readonly string _wellKnownConfiguration = @"/.well-known/openid-configuration";
        const string RsaKeyType = "RSA";

        private SSODiscoveryDocumentCache()
        {
            _idpClientStoreCache = new ConcurrentDictionary<string, IdpClient>();
        }

        /// <summary>
        /// Created lazily on first access; the constructor is private, so this property is the only
        /// way to reach the cache.
        /// </summary>
        internal static SSODiscoveryDocumentCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SSODiscoveryDocumentCache();
                }
                return _instance;
            }
        }

        internal async Task<IdpClient>
            GetIdpDiscoveryDocumentDetailsAsync(IAccessTokenValidationSettings settings)
        {
            IdpClient idpClient = null;

            if (!_idpClientStoreCache.TryGetValue(settings.IdP, out idpClient))
            {
                // The trailing slash is removed first so the suffix is not doubled, and the whole
                // address is lowercased.
                string wellKnownAddr = settings.IdP.TrimEnd('/').ToLower() +
                                       _wellKnownConfiguration;
                TraceLogWriter.Write($"Loading IdP Well Known Configuration from \"{wellKnownAddr}\"");

                DiscoveryDocumentResponse resp;
                using (var client = new HttpClient())
                {
                    resp = await client.GetDiscoveryDocumentAsync(wellKnownAddr).ConfigureAwait(false);
                }
                if (resp.IsError)
                {
                    TraceLogWriter.Write(LogLevel.Error, resp.Error);
                    // idpClient is still null here, so callers get null and nothing is cached; the
                    // next call tries the download again.
                    return idpClient;
                }

                IList<SecurityKey> securityKeys = new List<SecurityKey>();
                foreach (var key in resp.KeySet.Keys)
                {
                    // Non-RSA keys are skipped so the remaining keys still load.
                    if (key.Kty != RsaKeyType)
                    {
                        TraceLogWriter.Write(LogLevel.Trace, "skipping key of type " + key.Kty);
                        continue;
                    }
                    // Only RSA keys reach this point, so this loop never takes the
                    // NotSupportedException path in getSecurityKey.
                    securityKeys.Add(getSecurityKey(key));
                }

                idpClient = new IdpClient(securityKeys, resp.Issuer);
                // If another call cached the same IdP first, TryAdd fails and this call still
                // returns its own freshly built IdpClient.
                if (_idpClientStoreCache.TryAdd(settings.IdP, idpClient))
                {
                    TraceLogWriter.Write(LogLevel.Trace, "Cached Discovery Document from: " + settings.IdP);
                }
            }

            return idpClient;
        }

        static SecurityKey getSecurityKey(JsonWebKey webKey)
        {
            if (webKey.Kty == RsaKeyType)
            {
                TraceLogWriter.Write(LogLevel.Trace, "parsing key of type " + webKey.Kty);
                return createRsaSecurityKey(webKey);
            }
            else
            {
                ErrorViewerWriter.WriteMessage(LogLevel.Error,
                    $"Key type {webKey.Kty} is not currently supported.");
                throw new NotSupportedException("Kty");
            }
        }
        /// <summary>
        /// Builds a public-only RSA key from the base64url exponent and modulus, and copies the key
        /// id so a token's kid header can select it.
        /// </summary>
        static RsaSecurityKey createRsaSecurityKey(JsonWebKey webKey)
        {
            var Exponent = Base64Url.Decode(webKey.E);
            var Modulus = Base64Url.Decode(webKey.N);
            var rsakey = new RsaSecurityKey(new RSAParameters { Exponent = Exponent, Modulus = Modulus });
            rsakey.KeyId = webKey.Kid;
            return rsakey;
        }

        public class IdpClient
        {
            public IList<SecurityKey> SecurityKeys { get; }
            public string Issuer { get; }

            public IdpClient(IList<SecurityKey> keys, string issuer)
            {
                SecurityKeys = keys;
                Issuer = issuer;
            }
        }
    }
}
