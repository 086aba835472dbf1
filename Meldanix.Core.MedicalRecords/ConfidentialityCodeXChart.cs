using Schema = FenteLor;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;

using System.Linq;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This class maps to the "mrconfcodexchart" table in the OnBase database. This existing table is currently
    /// used to map 'ConfidentialityCode's to 'Chart's. In the context of EHR though this table was modified to
    /// refer to 'EhrConfidentialityCode's defined on the ConfConfidentialityCode page.
    /// </summary>
    public class ConfidentialityCodeXChart : CoreDataObjectContainerDataSourceBased<Schema.mrconfcodexchart>
    {
        public long ConfidentialityCodeID
        {
            get { return dataObject.confcodenum; }
            private set { dataObject.confcodenum = value; }
        }

        public long ChartID
        {
            get { return dataObject.chtnum; }
            private set { dataObject.chtnum = value; }
        }

        public ConfidentialityCodeXChart() { }

        internal static ConfidentialityCodeXChartList GetConfidentialityCodesByChartID( string dataSourceName, long chartID )
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess( dataSourceName );
            return da.GetConfidentialityCodesByChartID( chartID );
        }

        internal static ChartList GetChartsByMpiID(string dataSourceName, long mpiID)
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess(dataSourceName);
            return da.GetChartsByMpiID(mpiID);
        }

        internal static ConfidentialityCodesByChartID GetAllConfidentialityCodesByChartIDs(string dataSourceName, IEnumerable<long> chartIDs)
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess(dataSourceName);
            return da.GetAllConfidentialityCodesByChartIDs(chartIDs);
        }

        /// <summary>
        /// Fetch all confidentiality codes for a list of chart IDs, grouped by ChartID
        /// </summary>
        internal static ConfidentialityCodesByChartID GetConfidentialityCodesByChartIDs( string dataSourceName, IEnumerable<long> chartIDs )
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess( dataSourceName );
            return da.GetConfidentialityCodesByChartIDs( chartIDs );
        }

        /// <summary>
        /// Update the confidentiality codes associated with the given chart.
        /// </summary>
        /// <param name="session">The OnBase session to use for database fetches and writes</param>
        /// <param name="chartID">The chart to be updated</param>
        /// <param name="confidentialityCodeIDs">The list of confidentiality codes that will now be associated withe the given chart</param>
        internal static void UpdateConfidentialityCodes( Session session, long chartID,
            IEnumerable<long> confidentialityCodeIDs )
        {
            // Checked before any read or write, so a caller without the privilege changes nothing
            // and no audit entries are written.
            if (false == Healthcare.Privilege.HasPrivilege(session, Common.Core.MedicalRecordsPrivilegeType.MainMenuConfidentialityCodes))
            {
                throw new ArgumentException( "Insufficient privilege to modify confidentiality codes." );
            }

            // These LINQ queries are deferred. They must be materialized before the delete below,
            // or selected and unselected will be computed against the emptied table and the audit
            // log will be wrong.
            var currentConfids = GetConfidentialityCodesByChartID(session.DataSourceName, chartID).Select(cc => cc.ConfidentialityCodeID);

            // Example: current {1,2}, requested {2,3} gives removed {1} and added {3}. Code 2 is
            // rewritten but not logged.
            var unselected = currentConfids.Except(confidentialityCodeIDs);
            var selected = confidentialityCodeIDs.Except(currentConfids);
            // The chart's codes are fully replaced: every row is deleted and the whole requested
            // set is inserted again. This is not done in one transaction here, so a failed insert
            // can leave the chart with fewer codes.
            delete(session.DataSourceName, chartID);

            // An empty or null-free empty request leaves the chart with no codes at all. Duplicate
            // IDs in the request are each inserted.
            if ( confidentialityCodeIDs.HasItems( ) )
            {
                add( session.DataSourceName, chartID, confidentialityCodeIDs );
            }

            if (selected.HasItems())
            {
                List<Audit.ConfidentialityCodes.ChartLogItem.Added> addedList = new List<Audit.ConfidentialityCodes.ChartLogItem.Added>();
                foreach(var cdid in selected)
                {
                    var added = Meldanix.Core.Audit.AuditEntry.NewEntry<Audit.ConfidentialityCodes.ChartLogItem.Added>(session);
                    added.ChartID = chartID;
                    added.ConfidentialityCodeID = cdid;
                    addedList.Add(added);
                }
                // Additions and removals are saved as separate batches, one entry per code.
                Meldanix.Core.Audit.DBAuditBase<Schema.mrconfcodelog>.SaveList(addedList, session.DataSourceName);
            }
            if (unselected.HasItems())
            {
                List<Audit.ConfidentialityCodes.ChartLogItem.Removed> removedList = new List<Audit.ConfidentialityCodes.ChartLogItem.Removed>();
                foreach (var cdid in unselected)
                {
                    var removed = Meldanix.Core.Audit.AuditEntry.NewEntry<Audit.ConfidentialityCodes.ChartLogItem.Removed>(session);
                    removed.ChartID = chartID;
                    removed.ConfidentialityCodeID = cdid;
                    removedList.Add(removed);
                }
                Meldanix.Core.Audit.DBAuditBase<Schema.mrconfcodelog>.SaveList(removedList, session.DataSourceName);
            }
        }

        #region Private Methods

        private static void add( string dataSourceName, long chartID, IEnumerable<long> confidentialityCodeIDs )
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess( dataSourceName );

            foreach ( var confidentialityCodeID in confidentialityCodeIDs )
            {
                var confidentialityCodeXChart = new ConfidentialityCodeXChart
                {
                    ConfidentialityCodeID = confidentialityCodeID,
                    ChartID = chartID
                };

                da.Insert( confidentialityCodeXChart );
            }
        }

        /// <summary>
        /// Removes every code link for the chart, and not only the ones being unselected.
        /// </summary>
        private static void delete( string dataSourceName, long chartID )
        {
            var da = new Data.ConfidentialityCodeXChartDataAccess( dataSourceName );

            da.DeleteAllByChartID( chartID );
        }

        #endregion
    }

    public class ConfidentialityCodeXChartList : DataObjectList<ConfidentialityCodeXChart>
    {

    }

    /// <summary>
    /// A dictionary, where the keys are chart IDs, and the value of each key is a collection of
    /// IDs of confidentiality codes applied to that chart.
    /// </summary>
    public class ConfidentialityCodesByChartID : Dictionary<long, HashSet<long>>
    {

    }
}
