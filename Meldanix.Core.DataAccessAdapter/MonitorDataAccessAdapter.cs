using Meldanix.Core.Data;

using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MonitorDataAccessAdapterFactory : IMonitorDataAccessFactory
    {
        public IMonitorDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MonitorContext.Create(dataSourceName), new DatabaseFactoryCache());
        }   

        public IMonitorDataAccess Create(string dataSourceName, IMonitorContext context, DatabaseFactoryCache dbcache)
        {
             return new MonitorDataAccessAdapter(dataSourceName, context, dbcache);
        }
    }

    /// <summary>
    /// Keeps workstation heartbeat rows; validity of the data source is checked through an
    /// overridable wrapper.
    /// </summary>
    public class MonitorDataAccessAdapter: IMonitorDataAccess
    {
        private string _dataSourceName;
        private IMonitorContext _context;
        private DatabaseFactoryCache _dbCache; //Need to use the wrapper so unit tests work nicely

        public MonitorDataAccessAdapter(string dataSourceName, IMonitorContext context, DatabaseFactoryCache dbcache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _dbCache = dbcache;
        }


        #region IMonitorDataAccess Members

        /// <summary>
        /// Clears the Reset flag for the monitor entry
        /// </summary>
        /// <param name="monitorentry"></param>
        public void ClearResetCacheFlag(WorkstationMonitor monitorentry)
        {
            // The caller's object is changed as well as the stored row.
            monitorentry.ResetCache = false;
            wkstmonitor monitor = monitorentry.As<WorkstationMonitor, wkstmonitor>();
            _context.ClearResetCacheFlag(monitor);
        }

        /// <summary>
        /// Sets the Reset Cache flag for all monitor entries
        /// </summary>
        public void SetResetCacheFlag()
        {
            // The local row is never passed on; the context sets the flag on all entries by
            // itself.
            var monitor = new wkstmonitor();
            monitor.wkstresetcache = 1;

            _context.SetResetCacheFlag();
        }

        /// <summary>
        /// Removes a monitor entry
        /// </summary>
        /// <param name="monitorentry"></param>
        public bool RemoveEntry(WorkstationMonitor monitorentry)
        {
            // True when the context reports a nonzero count for the removed heartbeat id.
            return (_context.RemoveEntry(monitorentry.HeartbeatId) != 0);
        }

        public bool ClearOldEntries()
        {
            return (_context.ClearOldEntries() > 0);
        }

        /// <summary>
        /// Updates the existing entry for monitorentry.HeartbeatId with new information in monitorentry.
        /// </summary>
        /// <param name="monitorentry"></param>
        /// <returns></returns>
        public bool UpdateEntry(WorkstationMonitor monitorentry)
        {
            wkstmonitor monitor = monitorentry.As<WorkstationMonitor, wkstmonitor>();
            return (_context.UpdateEntry(monitor) != 0);
        }

        /// <summary>
        /// Searches for an existing entry.  If found, returns true and the existing entry.
        /// </summary>
        /// <param name="monitorentry">Entry to be searched for. If no ID is present, expects AppDomainName, MachineName, and ProcessId.</param>
        /// <param name="existing">The entry being searched for.  Set to null if not present.</param>
        /// <returns>Returns true if existing record found. False otherwise.</returns>
        public bool EntryExists(WorkstationMonitor monitorentry, out WorkstationMonitor existing)
        {
            existing = null;

            // A nonzero HeartbeatId is searched directly; zero falls back to matching on
            // workstation details.
            if (monitorentry.HeartbeatId != 0)
            {
                //Look for a matching ID (the ideal search)
                existing = _context.GetWorkstationByWorkstationEntryNum(monitorentry.HeartbeatId).As<wkstmonitor, WorkstationMonitor>();
            }
            else
            {
                //Otherwise, search for a match with the required workstation info
                wkstmonitor row = _context.GetMachineByWorkstationInformation(monitorentry.AppDomainName, monitorentry.MachineName,
                    monitorentry.ProcessId, monitorentry.ProcessRoleName);

                if (row != null)
                {
                    existing = row.As<wkstmonitor, WorkstationMonitor>();

                    //Make sure the identifier inside the monitorentry is properly set.
                    monitorentry.HeartbeatId = existing.HeartbeatId;
                }
            }

            return (existing != null);
        }

        //NOTE: The existing flag is OUT, and contains the object found in the database.
        public void InsertOrUpdate(WorkstationMonitor monitorentry,
                                    out WorkstationMonitor existing)
        {
            existing = null;

            // On an invalid data source nothing is written and existing stays null; only
            // IsDSNValid reports it.
            if(!_dbCache.IsValidDataSource(_dataSourceName))
            {
                monitorentry.IsDSNValid = false;
                return;
            }

            // One sustained connection covers both the lookup and the write.
            using(_context.SustainedConnection())
            {
                if(EntryExists(monitorentry, out existing))
                {
                    UpdateEntry(monitorentry);
                }
                else
                {
                    wkstmonitor monitor = monitorentry.As<WorkstationMonitor, wkstmonitor>();
                    _context.InsertEntry(monitor);
                }
            }
        }
        #endregion
    }

    // Wraps a static method of an external library so that it can be mocked in unit tests.
    public class DatabaseFactoryCache
    {
        public virtual bool IsValidDataSource(string datasourcename)
        {
            return Meldanix.Data.Database.DatabaseFactory.IsValidDataSource(datasourcename);
        }
    }
}
