namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Interface encapsulating getting a User object
    /// </summary>
    public interface IUserMatchingStrategy
    {
        /// <summary>
        /// Obtains a user based upon a given CoreAuthnResult object.
        /// </summary>
        /// <param name="result">Result obtained from IUserValidationStrategy.</param>
        /// <returns>User object.</returns>
        User GetUser ( CoreAuthnResult result );
    }
}
