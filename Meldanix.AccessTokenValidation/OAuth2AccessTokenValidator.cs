using System;
using System.Threading.Tasks;
using IdentityModel.Client;
using Meldanix.Authentication.Configuration;
using Meldanix.Logging;
using System.Net.Http;
using System.Collections.Generic;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using IdentityModel;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Meldanix.AccessTokenValidation
{
    /// <summary>
    /// Validates OAuth2 access tokens, trying JWT validation first and falling back to
    /// introspection.
    /// </summary>
    public class OAuth2AccessTokenValidator
    {
        readonly IAccessTokenValidationSettings _settings;

        /// <summary>
        /// Creates an OAuth2AccessTokenValidator with the provided settings.
        /// </summary>
        /// <param name="settings"></param>
        public OAuth2AccessTokenValidator(IAccessTokenValidationSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Validates a token as either a reference or A JsonWebToken asynchronously.
        /// <para></para>
        /// Check to see if the token is formatted as a JsonWebToken ensures that future tokens will automatically be added to the token endpoint if needed.
        /// <param name="token">The token string to be validated.</param>
        /// <returns>A <see cref="ClaimsIdentity">ClaimsIdentity</see> representing the validated claims. If unsuccessful, null is returned.</returns>
        /// </summary>
        public static async Task<ClaimsIdentity> ValidateToken(string token, IAccessTokenValidationSettings settings)
        {
            ClaimsIdentity identity = null;
            try
            {
                // A token that does not look like a JWT skips straight to the reference-token path
                // in finally.
                if (Meldanix.Authentication.Utility.OAuth2TokenTypeIdentifier.IsJwt(token))
                {
                    TraceLogWriter.Write("Attempting to validate token as a JWT");
                    identity = await ValidateJwt(token, settings).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            finally
            {
                // This runs whether the JWT path failed, threw, or was skipped, so introspection
                // is the fallback for every non-validated token.
                if (identity == null)
                {
                    TraceLogWriter.Write("Attempting to validate token as a reference token");
                    identity = await ValidateReferenceToken(token, settings).ConfigureAwait(false);
                }
            }
            return identity;
        }

        /// <summary>
        /// Validates a token as either a reference or A JsonWebToken asynchronously.
        /// <para></para>
        /// Check to see if the token is formatted as a JsonWebToken ensures that future tokens will automatically be added to the token endpoint if needed.
        /// <param name="token">The token string to be validated.</param>
        /// <returns>A <see cref="ClaimsIdentity">ClaimsIdentity</see> representing the validated claims. If unsuccessful, null is returned.</returns>
        /// </summary>

        public async Task<ClaimsIdentity> ValidateToken(string token)
        {
            // Uses the settings given at construction.
            return await ValidateToken(token, _settings).ConfigureAwait(false); ;
        }

        /// <summary>
        /// Validates an Introspection endpoint token asynchronously.
        /// </summary>
        /// <param name="refToken">The Introspection endpoint token string to be validated.</param>
        /// <returns>A <see cref="ClaimsIdentity">ClaimsIdentity</see> representing the validated claims. If unsuccessful, null is returned.</returns>
        public async Task<ClaimsIdentity> ValidateReferenceToken(string refToken)
        {
            return await ValidateReferenceToken(refToken, _settings).ConfigureAwait(false);
        }

        /// <summary>
        /// Validates an Introspection endpoint token asynchronously.
        /// </summary>
        /// <param name="refToken">The Introspection endpoint token string to be validated.</param>
        /// <param name="settings">The <see cref="IAccessTokenValidationSettings IAccessTokenValidationSettings"/> to use to validate the token.</param>
        /// <returns>A <see cref="ClaimsIdentity">ClaimsIdentity</see> representing the validated claims. If unsuccessful, null is returned.</returns>
        public static async Task<ClaimsIdentity> ValidateReferenceToken(string refToken, IAccessTokenValidationSettings settings)
        {
            // If the token is inactive, null is returned rather than an identity with no
            // claims.
            IEnumerable<Claim> claims = null;

            // Null or empty tokens never reach the introspection endpoint.
            if (string.IsNullOrEmpty(refToken))
            {
                return null;
            }

            string introspectionEndpoint = settings.IdP.TrimEnd('/') + _introspectEndpoint;
            try
            {
                // The API name and secret authenticate this resource to the introspection
                // endpoint.
                TokenIntrospectionRequest introspectionRequest = new TokenIntrospectionRequest
                {
                    Address = introspectionEndpoint,
                    ClientId = settings.ApiName,
                    ClientSecret = settings.ApiSecret,
                    Token = refToken
                };
                TokenIntrospectionResponse response;
                using (var client = new HttpClient())
                {
                    response = await client.IntrospectTokenAsync(introspectionRequest).ConfigureAwait(false);
                }
                // A transport or protocol error is logged and returns null, which tells the caller
                // validation failed.
                if (response.IsError)
                {
                    ErrorViewerWriter.Write(response.Exception, response.Error);
                    return null;
                }

                if (response.IsActive)
                {
                    claims = response.Claims.ToList();
                    claims.SafeForEach(c => { TraceLogWriter.Write(LogLevel.Trace, c.Type + ": " + c.Value); });
                }
                else
                {
                    TraceLogWriter.Write(LogLevel.Trace, "Reference token is not active.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                return null;
            }
            return new ClaimsIdentity(claims);

        }

        static private readonly String _introspectEndpoint = @"/connect/introspect";

        /// <summary>
        /// Validates a JWT asynchronously.
        /// </summary>
        /// <param name="jwt">The JWT string to be validated.</param>
        /// <returns>A <see cref="ClaimsIdentity">ClaimsIdentity</see> representing the validated claims. If unsuccessful, null is returned.</returns>
        public async Task<ClaimsIdentity> ValidateJwt(string jwt)
        {
            // The issuer and signing keys come from the cached discovery document for the
            // configured IdP.
            var idp = await SSODiscoveryDocumentCache.Instance.GetIdpDiscoveryDocumentDetailsAsync(_settings).ConfigureAwait(false);
            TokenValidationParameters validationParameters = new TokenValidationParameters
            {
                ValidIssuer = idp.Issuer,
                ValidAudience = _settings.Audience,
                IssuerSigningKeys = idp.SecurityKeys,
                NameClaimType = JwtClaimTypes.Name,
                RoleClaimType = JwtClaimTypes.Role,
                RequireSignedTokens = true
            };
            JwtSecurityTokenHandler hndlr = new JwtSecurityTokenHandler();
            // Clearing the map keeps the short JWT claim names, such as "name" and "role", so they
            // match the NameClaimType and RoleClaimType set above.
            hndlr.InboundClaimTypeMap.Clear();
            SecurityToken token;
            // Throws when validation fails: a bad signature, issuer, audience or lifetime. The
            // static ValidateToken catches this and falls back to introspection.
            ClaimsPrincipal cp = hndlr.ValidateToken(jwt, validationParameters, out token);
            ClaimsIdentity identity = cp?.Identity as ClaimsIdentity;
            return identity;
        }

        /// <summary>
        /// Validates a JWT asynchronously.
        /// </summary>
        /// <param name="jwt">The JWT string to be validated.</param>
        public static async Task<ClaimsIdentity> ValidateJwt(string jwt, IAccessTokenValidationSettings settings)
        {
            // Same steps as the instance overload, but takes explicit settings.
            var idp = await SSODiscoveryDocumentCache.Instance.GetIdpDiscoveryDocumentDetailsAsync(settings).ConfigureAwait(false);
            TokenValidationParameters validationParameters = new TokenValidationParameters
            {
                ValidIssuer = idp.Issuer,
                ValidAudience = settings.Audience,
                IssuerSigningKeys = idp.SecurityKeys,
                NameClaimType = JwtClaimTypes.Name,
                RoleClaimType = JwtClaimTypes.Role,
                RequireSignedTokens = true
            };
            JwtSecurityTokenHandler hndlr = new JwtSecurityTokenHandler();
            // Clearing the map keeps the raw JWT claim types so they line up with the
            // JwtClaimTypes names above.
            hndlr.InboundClaimTypeMap.Clear();
            SecurityToken token;
            ClaimsPrincipal cp = hndlr.ValidateToken(jwt, validationParameters, out token);
            ClaimsIdentity identity = cp?.Identity as ClaimsIdentity;
            return identity;
        }
    }
}
