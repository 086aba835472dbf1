/*
 * Default factory that builds a token data access object bound to the given session.
 */
namespace Meldanix.Core.Media.Data
{
    internal class MediaAccessTokenDataAccessFactory : IMediaAccessTokenDataAccessFactory
    {
        public IMediaAccessTokenDataAccess Create(Session session)
        {
            return new MediaAccessTokenDataAccess(session);
        }
    }
}
