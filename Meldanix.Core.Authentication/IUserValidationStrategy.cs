namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Interface encapsulating the process of external authentication given an external institution data source and
    /// a user name.
    /// </summary>
    public interface IUserValidationStrategy
    {
        /// <summary>
        /// This method encapsulates the activity of validating an external user against an external foreign system.
        /// </summary>
        /// <param name="authProps">Master Authentication Props.</param>
        /// <returns>Result of authenticating this external user.</returns>
        CoreAuthnResult Authenticate(AuthenticationProperties authProps);
    }
}
