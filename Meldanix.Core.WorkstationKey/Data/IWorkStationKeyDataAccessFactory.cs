/*
 * Creates an IWorkStationKeyDataAccess from either a session or a data source name.
 */
namespace Meldanix.Core.WorkstationKey.Data
{
    public interface IWorkStationKeyDataAccessFactory
    {
        IWorkStationKeyDataAccess Create(Session session);

        IWorkStationKeyDataAccess Create(string dataSourceName);
    }
}
