using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{

    /// <summary>
    /// Checks an identity token has a subject, an approved issuer, the client as its audience and a
    /// signature matching a key from the issuer's JWKS.
    /// </summary>
    internal sealed class IdentityTokenValidator : TokenValidatorBase
    {

        private readonly IEnumerable<string> _approvedTokenIssuers;
        private readonly string _clientId;
        private readonly HttpClient _httpClient;
        private readonly ITokenValidationEndpoints _tokenValidationEndpoints;

        public IdentityTokenValidator(ILogger logger, IEnumerable<string> approvedTokenIssuers, string clientId, HttpClient httpClient, ITokenValidationEndpoints tokenValidationEndpoints) : base(logger)
        {
            _approvedTokenIssuers = approvedTokenIssuers ?? throw new ArgumentNullException(nameof(approvedTokenIssuers));
            _clientId = clientId;
            _httpClient = httpClient;
            _tokenValidationEndpoints = tokenValidationEndpoints;
        }

        public override async Task ValidateAsync(string token)
        {
            await base.ValidateAsync(token).ConfigureAwait(false);

            var bearerToken = new JwtSecurityToken(token);

            _logger.LogInformation("Validating identity token issuer '{0}' against configured Approved Token Issuers.", bearerToken.Issuer);
            // The issuer is checked against the approved list before its JWKS is fetched, so keys
            // are only requested from approved issuers.
            if (!_approvedTokenIssuers.Contains(bearerToken.Issuer, StringComparer.OrdinalIgnoreCase))
                throw new TokenIssuerIsNotApprovedException(bearerToken.Issuer);

            var jwks = await GetJwks(bearerToken.Issuer).ConfigureAwait(false);

            // The issuer check is turned off here, as the issuer was matched against the list
            // above; the signing key and the audience, which must be this client, are checked.
            var validationParameters = new TokenValidationParameters()
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKeys = jwks.GetSigningKeys(),
                ValidateIssuer = false,
                ValidAudience = _clientId
            };

            var tokenHandler = new JwtSecurityTokenHandler();

            _logger.LogInformation("Attempting to validate identity token signature");
            SecurityToken tokenValidationResult;
            // Throws if the signature does not match any key or the audience is another client;
            // the result is discarded and the method returns only on success.
            tokenHandler.ValidateToken(token, validationParameters, out tokenValidationResult);
        }

        internal async Task<JsonWebKeySet> GetJwks(string issuer)
        {

            string jwksEndpoint;
            using (_logger.LogPerformanceTrace("GetJwksEndpointAsync"))
            {
                jwksEndpoint = await _tokenValidationEndpoints.GetJwksEndpointAsync(issuer).ConfigureAwait(false);
            }

            JsonWebKeySet jwks;
            using (_logger.LogPerformanceTrace("HTTP RequestJsonWebKeySetAsync"))
            {
                _logger.LogTrace("HTTP GET {0}", jwksEndpoint);
                // This uses the client handed in at construction, not the factory of the
                // authorization client.
                jwks = await _httpClient.RequestJsonWebKeySetAsync(jwksEndpoint).ConfigureAwait(false);
            }

            // A null key set throws JsonWebKeySetNotFoundException naming the endpoint.
            if (jwks is null)
                throw new JsonWebKeySetNotFoundException(jwksEndpoint);

            return jwks;
        }
    }

}
