using FenteLor;
using System;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMonitorContext. This interface is used to abstract OpenContext's Monitor data access down to a series of static queries.
    /// </summary>
    public interface IMonitorContext
    {
        /// <summary>
        /// Deletes stale monitor entries and returns how many were removed.
        /// </summary>
        long ClearOldEntries();

        wkstmonitor GetWorkstationByWorkstationEntryNum(long HeartbeatId);

        /// <summary>
        /// A process is identified by app domain, machine, process ID and role name together.
        /// </summary>
        wkstmonitor GetMachineByWorkstationInformation(string AppDomainName, string MachineName, long ProcessId, string ProcessRoleName);

        /// <summary>
        /// Clears the reset cache flag only for the given entry.
        /// </summary>
        long ClearResetCacheFlag(wkstmonitor dataObject);

        /// <summary>
        /// Raises the reset cache flag, which each entry clears once it has reset.
        /// </summary>
        long SetResetCacheFlag();

        long RemoveEntry(long HeartbeatId);

        long UpdateEntry(wkstmonitor dataObject);

        bool InsertEntry(wkstmonitor dataObject);

        /// <summary>
        /// Keeps one connection open across several monitor calls until the handle is disposed.
        /// </summary>
        IDisposable SustainedConnection();
    }
}
