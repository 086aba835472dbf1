namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Provides information about the user performing the sign/unsign.
    /// </summary>
    public interface IUserProvider
    {
        /// <summary>
        /// Retrieve Epic user information based on current credentials.
        /// </summary>
        /// <returns>An Epic Identifier object that contains the user ID.</returns>
        IEpicIdentifier GetUser();
    }
}
