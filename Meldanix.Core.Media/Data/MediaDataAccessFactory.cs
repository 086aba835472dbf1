/*
 * Default media data access factory; it builds an instance tied either to a data source name or to
 * a session.
 */
namespace Meldanix.Core.Media.Data
{
    internal class MediaDataAccessFactory : IMediaDataAccessFactory
    {
        public IMediaDataAccess Create(string dataSourceName)
        {
            return new MediaDataAccess(dataSourceName);
        }

        public IMediaDataAccess Create(Session session)
        {
            return new MediaDataAccess(session);
        }
    }
}
