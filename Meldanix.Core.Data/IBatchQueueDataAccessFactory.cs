/*
 * Creates scan queue access from a session or a data source name.
 */
namespace Meldanix.Core.Data;

public interface IBatchQueueDataAccessFactory
{
    IBatchQueueDataAccess Create(Session session);

    IBatchQueueDataAccess Create(string dataSourceName);
}
