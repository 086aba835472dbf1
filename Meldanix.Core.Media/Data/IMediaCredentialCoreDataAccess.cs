/*
 * Reads media credentials by authentication name, optionally narrowed by publish server. It also
 * updates a credential, storing the password with its init vector, and clears the credentials of
 * all publishers.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaCredentialCoreDataAccess
{
    MediaCredential GetMediaCredential(string authenticationName, string publishServerName);

    MediaCredential GetMediaCredential(string authenticationName);

    bool UpdateMediaCredential(string name, string password, string initVector);

    bool ClearMediaCredentialsForAllMediaPublishers();
}
