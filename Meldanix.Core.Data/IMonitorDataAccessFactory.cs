/*
 * Factory returning an IMonitorDataAccess for a data source name.
 */
namespace Meldanix.Core.Data 
{
    public interface IMonitorDataAccessFactory 
    {
        IMonitorDataAccess Create(string datasourcename);
    }
}
