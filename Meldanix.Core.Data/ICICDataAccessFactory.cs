/*
 * Creates CIC access from a session, optionally with a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface ICICDataAccessFactory
    {
        ICICDataAccess Create(Session session);

        ICICDataAccess Create(string dataSourceName, Session session);
    }
}
