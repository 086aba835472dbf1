/*
 * Maintains WorkstationMonitor entries: insert or update with the existing entry handed back
 * through an out parameter, setting and clearing the reset cache flag, and removal of one or old
 * entries.
 */
namespace Meldanix.Core.Data {
    public interface IMonitorDataAccess 
    {
        
        void InsertOrUpdate(WorkstationMonitor monitorentry, out WorkstationMonitor existing);

        void ClearResetCacheFlag(WorkstationMonitor monitorentry);

        void SetResetCacheFlag();

        bool RemoveEntry(WorkstationMonitor monitorentry);

        bool ClearOldEntries();
    }
}
