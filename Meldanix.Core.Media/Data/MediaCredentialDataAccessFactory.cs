/*
 * Default factory that builds a credential data access object bound to the given session.
 */
namespace Meldanix.Core.Media.Data
{
    internal class MediaCredentialDataAccessFactory : IMediaCredentialDataAccessFactory
    {
        public Media.Data.IMediaCredentialCoreDataAccess Create(Session session)
        {
            return new MediaCredentialDataAccess(session);
        }
    }
}
