    using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Defines the methods for a token validator.
    /// </summary>
    internal interface ITokenValidator
    {
        /// <summary>
        /// Validates the token based on various conditions.
        /// </summary>
        /// <param name="token">The token to validate.</param>
        /// <returns>A task indicating asynchronous operations.</returns>
        Task ValidateAsync(string token);
    }
}
