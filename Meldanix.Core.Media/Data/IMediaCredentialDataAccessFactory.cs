/*
 * Creates an IMediaCredentialCoreDataAccess for the given session.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaCredentialDataAccessFactory
{
    IMediaCredentialCoreDataAccess Create(Meldanix.Core.Session session);
}
