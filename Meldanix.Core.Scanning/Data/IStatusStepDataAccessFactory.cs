/*
 * Creates status step data access from either a session or a data source name.
 */
namespace Meldanix.Core.Scanning.Data
{
    public interface IStatusStepDataAccessFactory
    {
        IStatusStepDataAccess Create(Session session);

        IStatusStepDataAccess Create(string dataSourceName);
    }
}
