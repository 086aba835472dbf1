/*
 * Keeps a table of workstation monitor rows keyed by an entry number called the heartbeat ID.
 * Callers reach the data access through the registry's singleton, which hands out either an
 * injected factory or the default one. InsertOrUpdate first checks the data source, then finds any
 * existing row through EntryExists and either updates that row or inserts a new one. Other methods
 * clear or set the reset-cache flag, delete a single entry, or purge entries whose last heartbeat
 * is more than 90 days old.
 */
using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.Database;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for monitor data access operations.
    /// </summary>
    public class MonitorDataAccessRegistry
    {
        /// <summary>
        /// Lazy builds the one registry on first access to Instance, so the factory set through
        /// InitializeFactory is shared by every caller in the process.
        /// </summary>
        private static Lazy<MonitorDataAccessRegistry> _instance = new Lazy<MonitorDataAccessRegistry>(
            () => new MonitorDataAccessRegistry()
        );

        /// <summary>
        /// The instance to use for this registry.
        /// </summary>
        public static MonitorDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private IMonitorDataAccessFactory _factory;

        private MonitorDataAccessRegistry()
        {
        }

        public void InitializeFactory(IMonitorDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Returns the injected factory if there is one; otherwise it creates a new default factory
        /// on each call and stores nothing, so passing null to InitializeFactory brings back the
        /// default.
        /// </summary>
        public IMonitorDataAccessFactory GetService()
        {
            return _factory ?? new MonitorDataAccessFactory();
        }
    }

    /// <summary>
    /// Factory for monitor data access operations.
    /// </summary>
    internal class MonitorDataAccessFactory : IMonitorDataAccessFactory
    {
        public IMonitorDataAccess Create(string datasourcename)
        {
            return new MonitorDataAccess(datasourcename);
        }
    }

    /// <summary>
    /// Implementation of data access operations for monitor.
    /// </summary>
    public class MonitorDataAccess : DataAccessBase, IMonitorDataAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorDataAccess" /> class.
        /// </summary>
        /// <param name="datasourcename">The datasource to initialize.</param>
        public MonitorDataAccess(string datasourcename)
            : base(datasourcename)
        {
        }

        /// <summary>
        /// Insert or updates the monitor entry.
        /// </summary>
        /// <param name="monitorentry">The monitor entry to use.</param>
        /// <param name="existing">The existing entry found during insert or update.</param>
        public void InsertOrUpdate(WorkstationMonitor monitorentry, out WorkstationMonitor existing)
        {
            // Assigned before the data source check so the out parameter is null on the early
            // return.
            existing = null;
            if (!DatabaseFactory.IsValidDataSource(DataSourceName))
            {
                // Nothing is read or written for an invalid data source; callers learn about it
                // only through this flag on the entry they passed in.
                monitorentry.IsDSNValid = false;
                return;
            }

            // The lookup and the following update or insert both run inside this using scope and
            // reuse the one DataOperation created below.
            using (ObtainSustainedConnection())
            {
                DataOperation dop = NewDataOperation();
                if (EntryExists(dop, monitorentry, out existing))
                {
                    // This relies on EntryExists having set monitorentry.HeartbeatId, because
                    // UpdateEntry matches the row by that ID.
                    UpdateEntry(dop, monitorentry);
                }
                else
                {
                    dop.Insert(monitorentry);
                }
            }
        }

        private static IQuery _findWorkstationByWorkstationEntryNumQuery =
            Select.From<wkstmonitor>()
                .Where.Column(wkstmonitor.Columns.WKSTENTRYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Chooses the lookup from the entry's ID. When HeartbeatId is 0 the row is found by app
        /// domain, machine name, process ID and role together; otherwise it is found directly by
        /// entry number.
        /// </summary>
        internal bool EntryExists(DataOperation dop, WorkstationMonitor monitorentry, out WorkstationMonitor existing)
        {
            existing = null;
            if (monitorentry.HeartbeatId == 0)
            {
                AggregateDataObject agg = _findMachineByWorkstationInformationQuery.Execute(dop, monitorentry.AppDomainName,
                    monitorentry.MachineName, monitorentry.ProcessId, monitorentry.ProcessRoleName);
                if (agg != null)
                {
                    existing = agg.GetDataObject<wkstmonitor>().As<WorkstationMonitor>();
                    // The found ID is copied back so a later update by entry number hits the row
                    // that was just matched.
                    monitorentry.HeartbeatId = existing.HeartbeatId;
                }
            }
            else
            {
                existing = _findWorkstationByWorkstationEntryNumQuery.ExecuteAs<WorkstationMonitor>(dop, monitorentry.HeartbeatId);
            }
            return existing != null;
        }

        internal bool UpdateEntry(DataOperation dop, WorkstationMonitor monitorentry)
        {
            WhereClause whereclause = new WhereClause();
            whereclause.Add(wkstmonitor.Columns.WKSTENTRYNUM, monitorentry.HeartbeatId);
            // Returns true when Update reports a nonzero count and false when nothing matched.
            return dop.Update(monitorentry, whereclause) != 0;
        }

        private static IQuery _findMachineByWorkstationInformationQuery =
            Select.From<wkstmonitor>()
                .Where.Column(wkstmonitor.Columns.APPDOMAINNAME).Equals.Value
                .And.Column(wkstmonitor.Columns.WKSTMACHINENAME).Equals.Value
                .And.Column(wkstmonitor.Columns.WKSTPROCESSID).Equals.Value
                .And.Column(wkstmonitor.Columns.WKSTPROCESSROLE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Clears the reset cache flag and updates the database.
        /// </summary>
        /// <param name="monitorentry">The monitor entry to update.</param>
        public void ClearResetCacheFlag(WorkstationMonitor monitorentry)
        {
            // The flag is cleared on the object before the update, and the whole entry is then
            // written to its row by entry number.
            monitorentry.ResetCache = false;
            DataOperation dop = NewDataOperation();
            WhereClause whereclause = new WhereClause();
            whereclause.Add(wkstmonitor.Columns.WKSTENTRYNUM, monitorentry.HeartbeatId);
            dop.Update(monitorentry, whereclause);
        }

        /// <summary>
        /// Sets the reset cache flag.
        /// </summary>
        public void SetResetCacheFlag()
        {
            // Only WKSTRESETCACHE is listed in the columns below, so the other fields of this
            // otherwise blank object are not written.
            wkstmonitor obj = new wkstmonitor();
            obj.wkstresetcache = 1;
            DataOperation dop = NewDataOperation();
            WhereClause whereclause = new WhereClause();
            // Matches every row whose flag is 0, which turns the flag on across all monitor
            // entries in a single update.
            whereclause.Add(wkstmonitor.Columns.WKSTRESETCACHE, 0);
            var columns = new string[] { wkstmonitor.Columns.WKSTRESETCACHE };
            dop.Update(obj, whereclause, columns);
        }

        /// <summary>
        /// Removes the entry from the database.
        /// </summary>
        /// <param name="monitorentry">The monitor entry to remove.</param>
        /// <returns>Returns true if the entry was deleted.</returns>
        public bool RemoveEntry(WorkstationMonitor monitorentry)
        {
            DataOperation op = NewDataOperation();
            WhereClause criteria = new WhereClause();
            criteria.Add(wkstmonitor.Columns.WKSTENTRYNUM, monitorentry.HeartbeatId);
            // Deletes by entry number and returns the Delete result.
            return op.Delete(monitorentry, criteria);
        }

        private static IModifierQuery<wkstmonitor> _clearOldEntries =
            Meldanix.Data.Delete<wkstmonitor>.Where.BeginScope
                .Column(wkstmonitor.Columns.LASTHEARTBEAT).LessThan.Value
            .EndScope.
            EndQuery;

        public bool ClearOldEntries()
        {
            // Uses local time. For example, a call made at 09:00 removes every entry whose last
            // heartbeat is earlier than 09:00 on the day 90 days before.
            DateTime cutoffTime = DateTime.Now - TimeSpan.FromDays(90);
            // Returns true only when at least one row was deleted.
            return _clearOldEntries.Execute(NewDataOperation(), cutoffTime) > 0;
        }
    }
}
