/*
 * Client for three token operations against the identity provider: a JWT bearer exchange, a token
 * exchange of an EHR ID token, and an addendum exchange that attaches metadata to an existing
 * access token. Each operation first checks its arguments and resolves the token endpoint through
 * IIdentityProviderServerEndpoints. It then builds a request carrying the configured client id and
 * secret, sends it through the invoker from _getHttpClient, and turns an error response into a
 * specific exception. For the bearer and addendum results, ValidateTokenSignatureAsync also
 * fetches the JWKS and validates the JWT before the token is returned; the token exchange result
 * skips that check. Every network step is wrapped in a performance trace.
 */
using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using Meldanix.Fhir.SmartOnFhir.Logging;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Default client implementation for talking with a Meldanix Identity Provider
    /// </summary>
    /// <seealso cref="IIdentityProviderClient" />
    public sealed class MeldanixIdentityProviderClient : IIdentityProviderClient
    {
        private readonly IIdentityProviderClientConfiguration _config;
        private readonly IIdentityProviderServerEndpoints _idpEndPoints;
        private readonly ILogger _logger;
        /// <summary>
        /// Static, so every instance in the process that was built without a delegate shares this
        /// client; the first such instance creates it and later ones reuse it.
        /// </summary>
        private static HttpClient _httpClient;
        /// <summary>
        /// Invoked on each request rather than once, so a supplied delegate decides per call which
        /// invoker is used.
        /// </summary>
        private readonly Func<HttpMessageInvoker> _getHttpClient;
        /// <summary>
        /// Initializes a new instance of the <see cref="MeldanixIdentityProviderClient"/> class.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <param name="idpEndPoints">The identity provider fhirAccessToken endpoints.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="httpClientFunc">A delegate that returns an <see cref="HttpClient"/></param>
        public MeldanixIdentityProviderClient(IIdentityProviderClientConfiguration config, IIdentityProviderServerEndpoints idpEndPoints, ILogger logger, Func<HttpMessageInvoker> httpClientFunc = null)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _idpEndPoints = idpEndPoints ?? throw new ArgumentNullException(nameof(idpEndPoints));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            if (httpClientFunc == null)
            {
                _logger.LogInformation("Using default HttpClient.");
                _httpClient = _httpClient ?? new HttpClient();
                // The delegate reads the static field at call time and returns the shared client.
                _getHttpClient = delegate () { return _httpClient; };
            }
            else
            {
                _getHttpClient = httpClientFunc;
            }
        }

        /// <summary>
        /// Does the JWT bearer exchange.
        /// </summary>
        /// <param name="fhirAuthClientId">The FHIR authentication client identifier.</param>
        /// <param name="fhirAuthScope">The FHIR authentication scope.</param>
        /// <returns>Task&lt;TokenResponse&gt;.</returns>
        /// <exception cref="FhirAccessTokenIsNullException">FHIR Access token was null or empty.</exception>
        /// <exception cref="Exceptions.ErrorFromJwtBearerException"></exception>
        public async Task<ISmartOnFhirResponse> DoJWTBearerExchangeAsync(string fhirAuthClientId, string fhirAuthScope)
        {
            // Both arguments are checked before any endpoint lookup or request.
            fhirAuthClientId.StringIsNotNullOrWhitespace(nameof(fhirAuthClientId));
            fhirAuthScope.StringIsNotNullOrWhitespace(nameof(fhirAuthScope));

            string tokenEndpoint;
            using (_logger.LogPerformanceTrace("GetTokenEndpointAsync"))
            {
                // The endpoint is resolved again on every exchange; whether that hits
                // configuration, cache or network is up to the IIdentityProviderServerEndpoints
                // implementation.
                tokenEndpoint = await _idpEndPoints.GetTokenEndpointAsync().ConfigureAwait(false);
            }
            _logger.LogInformation("Using Token Endpoint: {0}", tokenEndpoint);

            var request = new JWTBearerTokenRequest
            {
                Address = tokenEndpoint,
                ClientId = _config.ClientId,
                ClientSecret = _config.ClientSecret,
                FhirAuthClientId = fhirAuthClientId,
                FhirAuthScope = fhirAuthScope
            };

            _logger.LogInformation("Attempting to send JWT Bearer request to Meldanix IdP.");
            TokenResponse response;
            using (_logger.LogPerformanceTrace("HTTP RequestJWTBearerTokenAsync"))
            {
                response = await _getHttpClient().RequestJWTBearerTokenAsync(request).ConfigureAwait(false);
            }

            // An error response becomes ErrorFromJwtBearerException carrying its Error text, so
            // the caller never sees a failed TokenResponse.
            if (response.IsError)
            {
                throw new ErrorFromJwtBearerException(response.Error);
            }

            // The FHIR token is read through TryGet from a fhir_access_token field in the response
            // JSON, separate from the standard access token. If it is absent or empty, the call
            // fails before any signature check.
            var fhirAccessToken = response.TryGet("fhir_access_token");
            if (fhirAccessToken.IsNullOrEmpty())
            {
                throw new FhirAccessTokenIsNullException();
            }
            _logger.LogTrace("Attempting to validate Access Token from JWT Bearer.");
            using (_logger.LogPerformanceTrace("ValidateTokenSignatureAsync"))
            {
                // Only the provider's own AccessToken is signature-checked; the FHIR token is
                // passed through as received.
                await ValidateTokenSignatureAsync(response.AccessToken).ConfigureAwait(false);
            }
            _logger.LogTrace("Access Token from JWT Bearer validated successfully.");

            // The raw response body is kept alongside both tokens.
            return new SmartOnFhirResponse(response.AccessToken, fhirAccessToken, response.Raw);
        }

        /// <summary>
        /// Does the token exchange.
        /// </summary>
        /// <param name="ehrIdToken">The ehr identifier token.</param>
        /// <returns>Task&lt;TokenResponse&gt;.</returns>
        /// <exception cref="Exceptions.ErrorFromAccessTokenException"></exception>
        public async Task<string> DoTokenExchangeAsync(string ehrIdToken)
        {
            ehrIdToken.StringIsNotNullOrWhitespace(nameof(ehrIdToken));
            _logger.LogDebug("Exchanging EHR Identity Token for Meldanix Access Token.");
            string tokenEndpoint;
            using (_logger.LogPerformanceTrace("GetTokenEndpointAsync"))
            {
                tokenEndpoint = await _idpEndPoints.GetTokenEndpointAsync().ConfigureAwait(false);
            }
            _logger.LogDebug("Using Token Endpoint: {0}", tokenEndpoint);
            // Scope comes from configuration rather than from the caller. The subject token type
            // is the standard token-exchange URN for an ID token.
            var request = new TokenExchangeTokenRequest
            {
                Address = tokenEndpoint,
                ClientId = _config.ClientId,
                ClientSecret = _config.ClientSecret,
                Scope = _config.Scopes,
                SubjectToken = ehrIdToken,
                SubjectTokenType = "urn:ietf:params:oauth:token-type:id_token"
            };

            _logger.LogDebug("Attempting to send Token Exchange request to Meldanix IdP.");
            TokenResponse response;
            using (_logger.LogPerformanceTrace("HTTP RequestTokenExchangeTokenAsync"))
            {
                response = await _getHttpClient().RequestTokenExchangeTokenAsync(request).ConfigureAwait(false);
            }

            if (response.IsError)
            {
                throw new ErrorFromAccessTokenException(response.Error);
            }
            // Unlike the bearer and addendum exchanges, this access token is returned without
            // calling ValidateTokenSignatureAsync.
            _logger.LogTrace("Access Token received from Token Exchange.");
            return response.AccessToken;
        }

        /// <summary>
        /// Does the addendum exchange.
        /// </summary>
        /// <param name="meldanixAccessToken">The meldanix access token.</param>
        /// <param name="metadata">The metadata.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        /// <exception cref="ErrorFromAddendumExchangeException"></exception>
        public async Task<string> DoAddendumExchangeAsync(string meldanixAccessToken, string metadata)
        {
            meldanixAccessToken.StringIsNotNullOrWhitespace(nameof(meldanixAccessToken));
            metadata.StringIsNotNullOrWhitespace(nameof(metadata));

            _logger.LogTrace("Adding metadata to Meldanix Access Token.");
            // The metadata text is sent as Base64-encoded UTF-8. For example, "ab" becomes the
            // bytes 0x61 0x62 and then "YWI=", so callers pass plain text, not pre-encoded data.
            var encodedMetadata = Convert.ToBase64String(Encoding.UTF8.GetBytes(metadata));

            string tokenEndpoint;
            using (_logger.LogPerformanceTrace("GetTokenEndpointAsync"))
            {
                tokenEndpoint = await _idpEndPoints.GetTokenEndpointAsync().ConfigureAwait(false);
            }
            _logger.LogInformation("Using Token Endpoint: {0}", tokenEndpoint);

            // The existing access token is sent as the subject token. The access token in the
            // response is what the method returns after validation.
            var request = new AddendumExchangeTokenRequest
            {
                Address = tokenEndpoint,
                ClientId = _config.ClientId,
                ClientSecret = _config.ClientSecret,
                Metadata = encodedMetadata,
                SubjectToken = meldanixAccessToken,
            };

            _logger.LogInformation("Attempting to send Addendum Exchange request to Meldanix IdP.");
            TokenResponse response;
            using (_logger.LogPerformanceTrace("HTTP RequestAddendumExchangeTokenAsync"))
            {
                response = await _getHttpClient().RequestAddendumExchangeTokenAsync(request).ConfigureAwait(false);
            }

            if (response.IsError)
            {
                throw new ErrorFromAddendumExchangeException(response.Error);
            }
            _logger.LogTrace("Attempting to validate Access Token from Addendum Exchange.");
            using (_logger.LogPerformanceTrace("ValidateTokenSignatureAsync"))
            {
                await ValidateTokenSignatureAsync(response.AccessToken).ConfigureAwait(false);
            }
            _logger.LogTrace("Access Token from Addendum Exchange validated successfully.");
            return response.AccessToken;
        }

        /// <summary>
        /// Validates the token signature asynchronous against the Meldanix IdP Jwks endpoint.
        /// </summary>
        /// <param name="idpAccessToken">The meldanix access token.</param>
        /// <exception cref="Microsoft.IdentityModel.Tokens.SecurityTokenInvalidSignatureException">.</exception>
        internal async Task ValidateTokenSignatureAsync(string idpAccessToken)
        {
            string jwksEndpoint;
            using (_logger.LogPerformanceTrace("GetJwksEndpointAsync"))
            {
                jwksEndpoint = await _idpEndPoints.GetJwksEndpointAsync().ConfigureAwait(false);
            }
            _logger.LogDebug("Using Jwks Endpoint: {0}", jwksEndpoint);

            JsonWebKeySet keySet;
            using (_logger.LogPerformanceTrace("_getHttpClient().RequestJsonWebKeySetAsync"))
            {
                // The key set is downloaded on every validation; nothing here keeps it between
                // calls.
                keySet = await _getHttpClient().RequestJsonWebKeySetAsync(jwksEndpoint).ConfigureAwait(false);
            }

            // Signing keys come from the JWKS, and the only accepted issuer is the configured
            // Authority, so a token from another issuer fails even with a valid signature.
            // Audience is not checked, while the handler's other default checks, such as token
            // lifetime, still apply.
            var parameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKeys = keySet.GetSigningKeys(),
                ValidIssuers = new List<string>() { _config.Authority },
                //Meldanix doesn't always return a specific team in audience
                ValidateAudience = false
            };

            _logger.LogDebug("Attempting to validate signature for Meldanix Access Token.");

            var validator = new JwtSecurityTokenHandler();
            // ValidateToken throws on any failed check, and that exception propagates out of the
            // calling exchange. The validated principal and token are discarded because only
            // success or failure matters.
            validator.ValidateToken(idpAccessToken, parameters, out _);
            _logger.LogDebug("Meldanix Access Token signature validation successful.");
        }
    }
}
