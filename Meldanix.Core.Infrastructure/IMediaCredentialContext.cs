using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Interface used to abstract OpenContext's media credential data access down to a series of static queries. 
    /// </summary>
    public interface IMediaCredentialContext
    {
        /// <summary>
        /// Gets the media credential by name and publish server.
        /// </summary>
        /// <param name="authenticationName">Media credential name</param>
        /// <param name="publishServerName">Publish server name</param>
        /// <returns>credential</returns>
        mpcredential GetCredentialByNameAndPublishServer(string authenticationName, string publishServerName);

        /// <summary>
        /// gets media credential by the credential name
        /// </summary>
        /// <param name="authenticationName">Credential name</param>
        /// <returns>credential</returns>
        mpcredential GetCredentialByName(string authenticationName);

        /// <summary>
        /// Updates the specified credential by name.
        /// </summary>
        /// <param name="password">New password</param>
        /// <param name="initVector">New Init Vector</param>
        /// <param name="authenticationName">Credential name</param>
        /// <returns>number of affected rows</returns>
        long UpdateCredential(string password, string initVector, string authenticationName);

        /// <summary>
        /// Updates the existing credential for all media publishers. 
        /// </summary>
        /// <param name="authPassword">New password</param>
        /// <param name="initVector">New init vector</param>
        /// <returns>number of affected rows</returns>
        long UpdateCredentialForAllMediaPublishers(string authPassword, string initVector);
    }
}
