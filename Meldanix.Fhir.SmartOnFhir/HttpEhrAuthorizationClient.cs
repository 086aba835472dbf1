/*
 * Runs the EHR launch authorization flow for one issuer and launch value. The issuer is decoded
 * and matched against the approved list, and its authorize and token endpoints are looked up. The
 * authorize URL is requested directly and the code is read from the redirect, then exchanged for
 * tokens. Both tokens are validated before they are returned with the rest of the token response
 * as JSON context. AuthorizeAsync calls GetAuthorizationCodeAsync, GetTokensAsync and
 * ValidateTokensAsync in that order, each using the previous result, and every HTTP call goes
 * through _getHttpClient.
 */
using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using IdentityModel;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Meldanix.Fhir.SmartOnFhir
{

    internal class HttpEhrAuthorizationClient : IEhrAuthorizationClient
    {

        /// <summary>
        /// Static, so the default client and handler are shared by every instance; each
        /// construction without a factory assigns new ones.
        /// </summary>
        private static HttpClient _httpClient;
        private static HttpClientHandler _httpHandler;
        /// <summary>
        /// Supplies the client for every request; the constructor calls it once for the identity
        /// token validator, which keeps whatever client was returned at that moment.
        /// </summary>
        private readonly Func<HttpClient> _getHttpClient;


        private readonly ITokenEndpoints _tokenEndpoints;
        private readonly ITokenValidationEndpoints _tokenValidationEndpoints;
        private readonly IEhrAuthorizationClientConfiguration _config;
        private readonly ILogger _logger;

        private readonly ITokenValidator _accessTokenValidator;
        private readonly ITokenValidator _identityTokenValidator;

        /// <summary>
        /// Config, endpoints, validation endpoints and logger are required; the HTTP factory and
        /// both validators are optional and fall back to defaults built from the config.
        /// </summary>
        public HttpEhrAuthorizationClient(IEhrAuthorizationClientConfiguration config,
                                          ITokenEndpoints tokenEndpoints,
                                          ITokenValidationEndpoints tokenValidationEndpoints,
                                          ILogger logger,
                                          Func<HttpClient> httpClientFunc = default,
                                          ITokenValidator accessTokenValidator = default,
                                          ITokenValidator identityTokenValidator = default)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _tokenEndpoints = tokenEndpoints ?? throw new ArgumentNullException(nameof(tokenEndpoints));
            _tokenValidationEndpoints = tokenValidationEndpoints ?? throw new ArgumentNullException(nameof(tokenValidationEndpoints));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            if (httpClientFunc is null)
            {
                _logger.LogInformation("Using default HttpClient.");
                // Automatic redirects are off so the authorize request's 302 reaches
                // GetAuthorizationCodeAsync, which reads code and state from the Location header
                // instead of following it.
                _httpHandler = new HttpClientHandler
                {
                    AllowAutoRedirect = false
                };
                _httpClient = new HttpClient(_httpHandler);
                _getHttpClient = () => _httpClient;
            }
            else
            {
                _getHttpClient = httpClientFunc;
            }

            _accessTokenValidator = accessTokenValidator ?? new DefaultTokenValidator(logger);
            _identityTokenValidator = identityTokenValidator ?? new IdentityTokenValidator(logger, config.ApprovedTokenIssuers, config.ClientId, _getHttpClient(), _tokenValidationEndpoints);
        }

        public virtual async Task<EhrAuthorizationResponse> AuthorizeAsync(string issuer, string launch)
        {
            Guard.StringIsNotNullOrWhitespace(issuer, nameof(issuer));
            Guard.StringIsNotNullOrWhitespace(launch, nameof(launch));

            try
            {
                // The issuer arrives URL-encoded; it is decoded before the absolute-URI check and
                // the approved-list match, which ignores case.
                issuer = HttpUtility.UrlDecode(issuer);
                if (issuer.IsNotAbsoluteUri())
                    throw new LaunchIssuerIsNotAValidUriException(issuer);

                if (!_config.ApprovedLaunchIssuers.Contains(issuer, StringComparer.OrdinalIgnoreCase))
                    throw new LaunchIssuerIsNotApprovedException(issuer);

                TokenEndpoints endpoints;
                using (_logger.LogPerformanceTrace("GetEndpointsAsync"))
                {
                    endpoints = await _tokenEndpoints.GetEndpointsAsync(issuer).ConfigureAwait(false);
                }

                _logger.LogInformation("Attempting to get authorization code from EHR authorization server at '{0}'.", endpoints.Authorize);

                // A fresh random state for each call; GetAuthorizationCodeAsync requires the
                // server to echo it back exactly.
                var state = Guid.NewGuid().ToString();
                _logger.LogTrace("State = {0}", state);

                string authorizationCode;
                using (_logger.LogPerformanceTrace("GetAuthorizationCodeAsync"))
                {
                    authorizationCode = await GetAuthorizationCodeAsync(endpoints.Authorize, issuer, launch, state).ConfigureAwait(false);
                }

                if (authorizationCode.IsNullOrWhiteSpace())
                    throw new FailedToGetAuthorizationCodeException(endpoints.Authorize);

                _logger.LogInformation("Successfully received authorization code.");

                _logger.LogInformation("Attempting to get tokens from EHR authorization server at '{0}'.", endpoints.Token);

                TokenResponse tokenResponse;
                using (_logger.LogPerformanceTrace("GetTokensAsync"))
                {
                    tokenResponse = await GetTokensAsync(endpoints.Token, authorizationCode).ConfigureAwait(false);
                }

                // Both an identity token and an access token are required; a missing response or a
                // missing token fails here, before any validation.
                if (tokenResponse is null || tokenResponse.IdentityToken.IsNullOrWhiteSpace() || tokenResponse.AccessToken.IsNullOrWhiteSpace())
                    throw new FailedToGetTokensException(endpoints.Token);

                _logger.LogInformation("Token response received.");
                // Only the property names of the raw response are traced, so token values stay out
                // of this line.
                _logger.LogTrace("Response = {0}", string.Join(", ", JObject.Parse(tokenResponse.Raw).Properties().Select(p => p.Name)));

                _logger.LogInformation("Attempting to validate tokens.");
                using (_logger.LogPerformanceTrace("ValidateTokensAsync"))
                {
                    await ValidateTokensAsync(tokenResponse.AccessToken, tokenResponse.IdentityToken).ConfigureAwait(false);
                }
                _logger.LogInformation("Token validation successful.");

                // The context holds each top-level property of the raw token response except
                // id_token, matched ignoring case; for example {access_token, id_token, patient}
                // yields {access_token, patient}. In the trace, values of keys ending in _token
                // are shown as ***.
                var context = new Dictionary<string, object>();
                foreach (var claim in JObject.Parse(tokenResponse.Raw))
                {
                    if (!claim.Key.Equals("id_token", StringComparison.InvariantCultureIgnoreCase))
                    {
                        context.Add(claim.Key, claim.Value);
                        _logger.LogTrace("{0} = {1}", claim.Key, claim.Key.EndsWith("_token", StringComparison.OrdinalIgnoreCase) ? (object)"***" : claim.Value);
                    }
                }

                return new EhrAuthorizationResponse
                {
                    AccessToken = tokenResponse.AccessToken,
                    IdToken = tokenResponse.IdentityToken,
                    Context = JsonConvert.SerializeObject(context)
                };
            }
            catch (Exception ex)
            {
                // Any failure in the flow, including the checks above, is logged once here and
                // rethrown with its original stack.
                _logger.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the authorization code from the redirect, requiring that the redirect lands
        /// under the configured redirect URI and echoes the given state.
        /// </summary>
        internal virtual async Task<string> GetAuthorizationCodeAsync(string authorizeEndpoint, string issuer, string launch, string state)
        {
            var scope = _config.Scopes.Trim();
            // A substring test on the whole scope string, so a scope such as launch/patient
            // satisfies it; otherwise "openid fhirUser" becomes "openid fhirUser launch".
            if (!scope.Contains("launch"))
            {
                _logger.LogWarning("Configured scope does not contain the 'launch' scope and will be added.");
                scope += " launch";
            }

            // Besides client id, response_type=code, scope, redirect URI and state, the URL
            // carries the launch value and the issuer as aud.
            var url = new RequestUrl(authorizeEndpoint).CreateAuthorizeUrl(
                clientId: _config.ClientId,
                responseType: OidcConstants.ResponseTypes.Code,
                scope: scope,
                redirectUri: _config.RedirectUri.AbsoluteUri,
                state: state,
                extra: new Parameters(new Dictionary<string, string>
                {
                    { "launch", launch },
                    { "aud", issuer }
                }));

            AuthorizeResponse authzResponse = null;

            _logger.LogTrace("HTTP GET {0}", url);
            using (_logger.LogPerformanceTrace(string.Format(CultureInfo.InvariantCulture, "HTTP GET {0}", url)))
            {
                using (var httpResponse = await _getHttpClient().GetAsync(url).ConfigureAwait(false))
                {
                    _logger.LogDebug("Response Status: {0} {1}, Reason: {2}", (int)httpResponse.StatusCode, httpResponse.StatusCode, httpResponse.ReasonPhrase);

                    // With redirects off, 302 Found is the expected answer, and its Location holds
                    // the redirect URI with code and state in the query.
                    if (httpResponse.StatusCode == System.Net.HttpStatusCode.Found)
                    {
                        _logger.LogInformation("Redirect status found on response. Attempting to create authorize response.");

                        // IsBaseOf requires the Location to sit under the configured redirect URI,
                        // so a redirect anywhere else throws before its query is parsed.
                        if (!_config.RedirectUri.IsBaseOf(httpResponse.Headers.Location))
                            throw new RedirectUriInvalidException(_config.RedirectUri.ToString(), httpResponse.Headers.Location.ToString());

                        authzResponse = new AuthorizeResponse(httpResponse.Headers.Location.ToString());
                        // An absent state, or any ordinal, case-sensitive difference from the
                        // value sent, throws StatesDoNotMatchException.
                        if (string.IsNullOrWhiteSpace(authzResponse.State) || authzResponse.State != state)
                        {
                            throw new StatesDoNotMatchException(state, authzResponse.State);
                        }
                    }
                    else
                    {
                        // When redirects are followed by the client, the response's request
                        // message is the final request, so its URI is checked and parsed the same
                        // way as a Location header.
                        if (httpResponse.IsSuccessStatusCode)
                        {
                            var content = httpResponse.Content is null ? null : await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            _logger.LogTrace("Response Content: {0}", content ?? "null");

                            _logger.LogInformation("Non-Redirect status found on response. Ensuring success and attempting to create authorize response.");
                            if (!_config.RedirectUri.IsBaseOf(httpResponse.RequestMessage.RequestUri))
                                throw new RedirectUriInvalidException(_config.RedirectUri.ToString(), httpResponse.RequestMessage.RequestUri.ToString());

                            authzResponse = new AuthorizeResponse(httpResponse.RequestMessage.RequestUri.ToString());
                            if (string.IsNullOrWhiteSpace(authzResponse.State) || authzResponse.State != state)
                            {
                                throw new StatesDoNotMatchException(state, authzResponse.State);
                            }
                        }
                        else
                        {
                            var content = httpResponse.Content is null ? null : await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            _logger.LogTrace("Response Content: {0}", content ?? "null");

                            _logger.LogError("Invalid status found on response. Expected '{0} {1}' received '{2} {3}'.", (int)System.Net.HttpStatusCode.Found, System.Net.HttpStatusCode.Found, (int)httpResponse.StatusCode, httpResponse.StatusCode);

                            // Any other status ends here: EnsureSuccessStatusCode throws for
                            // non-2xx codes, so a 301 or 303 fails as well.
                            httpResponse.EnsureSuccessStatusCode();
                        }
                    }
                }
            }

            // An error returned by the authorization server in the parsed response becomes
            // ErrorFromAuthResponseException carrying its error code.
            if (authzResponse?.IsError ?? false)
            {
                _logger.LogTrace("Response Error: {0}, Description: {1}", authzResponse.Error, authzResponse.ErrorDescription);

                throw new ErrorFromAuthResponseException(authzResponse.Error);
            }

            // No code, or no parsed response at all, throws AuthCodeNotFoundException; past this
            // check authzResponse is non-null.
            if (string.IsNullOrWhiteSpace(authzResponse?.Code))
            {
                throw new AuthCodeNotFoundException();
            }

            return authzResponse.Code;
        }

        /// <summary>
        /// Exchanges the code through the authorization code grant, sending client id, secret and
        /// the same redirect URI as the authorize request.
        /// </summary>
        internal virtual async Task<TokenResponse> GetTokensAsync(string tokenEndpoint, string authorizationCode)
        {
            var request = new AuthorizationCodeTokenRequest
            {
                Address = tokenEndpoint,
                ClientId = _config.ClientId,
                ClientSecret = _config.ClientSecret,
                Code = authorizationCode,
                RedirectUri = _config.RedirectUri.AbsoluteUri
            };

            _logger.LogTrace("Attempting to get identity token from {0}", tokenEndpoint);
            _logger.LogTrace("HTTP PUT {0}", request);

            TokenResponse tokenResponse;
            using (_logger.LogPerformanceTrace("HTTP RequestAuthorizationCodeTokenAsync"))
            {
                tokenResponse = await _getHttpClient().RequestAuthorizationCodeTokenAsync(request).ConfigureAwait(false);
            }

            // An error in the token response throws with its error value instead of returning the
            // response.
            if (tokenResponse.IsError)
                throw new ErrorFromTokenResponseException(tokenResponse.Error);

            _logger.LogInformation("Received Successful Token Response from EHR Authorization server");

            return tokenResponse;
        }

        /// <summary>
        /// The identity token is validated first, then the access token; only after both pass are
        /// the tokens decoded again to compare their sub claims.
        /// </summary>
        internal virtual async Task ValidateTokensAsync(string accessToken, string idToken)
        {
            await _identityTokenValidator.ValidateAsync(idToken).ConfigureAwait(false);
            await _accessTokenValidator.ValidateAsync(accessToken).ConfigureAwait(false);

            var accessClaim = new JwtSecurityToken(accessToken);
            var idClaim = new JwtSecurityToken(idToken);

            _logger.LogTrace("Found subject claim '{0}' for access token and subject claim '{1}' for identity token", accessClaim.Subject, idClaim.Subject);

            // The sub claims must match exactly, ordinal and case-sensitive, so both tokens refer
            // to the same subject.
            if (!string.Equals(accessClaim.Subject, idClaim.Subject, StringComparison.Ordinal))
                throw new SubjectClaimValidationFailedException();
        }
    }

}
