/*
 * Creates batch count access from a session or a data source name.
 */
namespace Meldanix.Core.Data;

public interface IBatchDataAccessFactory
{
    IBatchDataAccess Create(Session session);

    IBatchDataAccess Create(string dataSourceName);
}
