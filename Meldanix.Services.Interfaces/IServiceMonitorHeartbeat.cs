/*
 * Declares a liveness check that takes a data source name and returns a bool.
 */
namespace Meldanix.Services.Interfaces
{
    public interface IServiceMonitorHeartbeat
    {
        bool IsAlive(string dataSourceName);
    }
}
