using Microsoft.Extensions.Logging;
using System.IdentityModel.Tokens.Jwt;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// The standard token validator handling the EHR launch authorization token.
    /// </summary>
    internal sealed class DefaultTokenValidator : TokenValidatorBase
    {
        /// <summary>
        /// Create a new <see cref="DefaultTokenValidator"/>
        /// </summary>
        /// <param name="logger">The logger to track messages.</param>
        public DefaultTokenValidator(ILogger logger) : base(logger)
        {
        }
    }
}
