/*
 * Creates batch process access from a session or a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IBatchProcessDataAccessFactory
    {
        IBatchProcessDataAccess Create(Session session);

        IBatchProcessDataAccess Create(string DataSourceName);
    }
}
