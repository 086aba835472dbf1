/*
 * Holds the check shared by token validators: the token must decode as a JWT that carries a sub
 * claim.
 */
using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using Microsoft.Extensions.Logging;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{

    internal abstract class TokenValidatorBase : ITokenValidator
    {
        protected readonly ILogger _logger;

        public TokenValidatorBase(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }


        public virtual async Task ValidateAsync(string token)
        {
            // Decoding does not verify the signature; a malformed token makes this constructor
            // throw, and a token without sub fails below.
            var claims = new JwtSecurityToken(token);

            _logger.LogInformation("Validating token has a subject.");
            if (claims.Subject is null)
                throw new SubjectClaimValidationFailedException();
        }
    }
}
