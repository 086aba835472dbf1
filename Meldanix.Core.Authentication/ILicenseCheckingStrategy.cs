namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Interface encapsulating the evaluation of authentication results to determine whether a license should be granted
    /// to a user.
    /// </summary>
    public interface ILicenseCheckingStrategy
    {
        /// <summary>
        /// Given a <see cref="CoreAuthnResult"/>, does the implementing strategy determine that the user should
        /// be allowed to obtain a license?
        /// </summary>
        /// <param name="result"><see cref="CoreAuthnResult"/> for the authentication attempt.</param>
        /// <returns><c>true</c> if a license should be granted, <c>false</c> otherwise.</returns>
        bool CheckLicenses(CoreAuthnResult result);
    }
}
