/*
 * Reads and deletes the rows that link charts to confidentiality codes, and lists the charts that
 * belong to a patient. Each method opens its own data operation through NewDataOperation, so the
 * only state kept between calls is the data source name given to the constructor. The batch
 * readers split the ID list into IN-clause batches and run one query per batch. They fold the rows
 * into a map from chart ID to a set of code IDs. GetConfidentialityCodesByChartIDs differs from
 * GetAllConfidentialityCodesByChartIDs only in dropping the VVIP code read from system settings.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ConfidentialityCodeXChartDataAccess : DataAccessBase
    {
        /// <summary>
        /// Deletes all rows for a given chartid
        /// </summary>
        private static readonly IModifierQuery<mrconfcodexchart> _deleteAllByChartID =
            Meldanix.Data.Delete<mrconfcodexchart>.Where.Column(mrconfcodexchart.Columns.CHTNUM).Equals.Value.EndQuery;
        private IQuery _getAllConfidentialityCodesForChartIDs =
            Select.From<mrconfcodexchart>().Where.Column(mrconfcodexchart.Columns.CHTNUM).In.Values.EndQuery;
        /// <summary>
        /// The NotEquals value comes before the IN list in this query, so callers pass the excluded
        /// code ID first and the ID batch second.
        /// </summary>
        private IQuery _getConfidentialityCodesForChartIDs =
            Select.From<mrconfcodexchart>().Where.Column(mrconfcodexchart.Columns.CONFCODENUM).NotEquals.Value.And.Column(mrconfcodexchart.Columns.CHTNUM).In.Values.EndQuery;

        /// <summary>
        /// Returns the charts associated with the given patient
        /// </summary>
        private static readonly IQuery _getChartsByMpiID =
            Select.Columns(chart.Columns.CHTNUM,
                           chart.Columns.CHTIDNUMBER,
                           chart.Columns.ADMITDATE,
                           chart.Columns.DISCHARGEDATE)
                  .From<chart>()
                  .Where.Column(chart.Columns.MPINUM).Equals.Value.EndQuery;

        /// <summary>
        /// Gets the confidentiality codes associated with the given chart
        /// </summary>
        private static readonly IQuery _getConfidentialityCodesByChartID =
            Select.From<mrconfcodexchart>().Where.Column(mrconfcodexchart.Columns.CHTNUM).Equals.Value.EndQuery;

        internal ConfidentialityCodeXChartDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// Delete all rows associated with a given chart ID
        /// </summary>
        internal void DeleteAllByChartID(long chartID)
        {
            _deleteAllByChartID.Execute(this.NewDataOperation(), chartID);
        }

        /// <summary>
        /// Only the four selected columns are read, so each Chart built here carries the chart
        /// number, ID number, admit date and discharge date, and no other chart column.
        /// </summary>
        internal ChartList GetChartsByMpiID(long mpiID)
        {
            var list = _getChartsByMpiID.ExecuteList<chart>(this.NewDataOperation(), mpiID);
            var retList = new ChartList();
            foreach (var chart in list)
            {
                retList.Add(new Chart(chart, null));
            }

            return retList;
        }

        /// <summary>
        /// Returns every linked code for the chart, the VVIP code included, unlike
        /// GetConfidentialityCodesByChartIDs.
        /// </summary>
        internal ConfidentialityCodeXChartList GetConfidentialityCodesByChartID(long chartID)
        {
            return _getConfidentialityCodesByChartID.ExecuteListAs<ConfidentialityCodeXChartList>(this.NewDataOperation(), chartID);
        }

        internal ConfidentialityCodesByChartID GetAllConfidentialityCodesByChartIDs(IEnumerable<long> chartIDs)
        {
            var ccByChart = new ConfidentialityCodesByChartID();
            foreach (var idList in chartIDs.Slice().AsInClauseList())
            {
                foreach (var cc in _getAllConfidentialityCodesForChartIDs.ExecuteListAs<ConfidentialityCodeXChartList>(this.NewDataOperation(), idList))
                {
                    // A chart with no rows never becomes a key, so callers must check ContainsKey
                    // rather than expect an empty set. The HashSet keeps a code only once even if
                    // it is repeated for one chart.
                    if (!ccByChart.ContainsKey(cc.ChartID))
                    {
                        ccByChart.Add(cc.ChartID, new HashSet<long>());
                    }

                    ccByChart[cc.ChartID].Add(cc.ConfidentialityCodeID);
                }
            }

            return ccByChart;
        }

        internal ConfidentialityCodesByChartID GetConfidentialityCodesByChartIDs(IEnumerable<long> chartIDs)
        {
            // Example: with VVIP code 9 and chart 7 linked to codes 3 and 9, the result is {7:
            // {3}}, and a chart linked only to 9 gets no entry at all.
            var vvipConfCodeID = SystemSettings.GetSystemSettings(this.DataSourceName).GetVVIPConfidentialityCodeID();
            var ccByChart = new ConfidentialityCodesByChartID();
            foreach (var idList in chartIDs.Slice().AsInClauseList())
            {                
                foreach (var cc in _getConfidentialityCodesForChartIDs.ExecuteListAs<ConfidentialityCodeXChartList>(this.NewDataOperation(), vvipConfCodeID, idList))
                {
                    if (!ccByChart.ContainsKey(cc.ChartID))
                    {
                        ccByChart.Add(cc.ChartID, new HashSet<long>());
                    }

                    ccByChart[cc.ChartID].Add(cc.ConfidentialityCodeID);
                }
            }

            return ccByChart;
        }
    }
}
