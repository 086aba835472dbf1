/*
 * Runs chart searches against a named data source by passing query fields to ChartSearchDataAccess
 * over a new DatabaseContext built on each call. One overload returns plain charts, and the other
 * returns rows shaped by display columns with a row cap.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Data;

namespace Meldanix.Core.Healthcare
{
    public class ChartSearch
    {
        #region "Methods"

        public static IEnumerable<ChartBase> GetCharts(string dataSourceName, IEnumerable<QueryFieldBase> searchFields)
        {
            var chartSearchDataAccess = new ChartSearchDataAccess(new DatabaseContext(dataSourceName), searchFields);
            return chartSearchDataAccess.GetCharts();
        }

        /// <summary>
        /// ChartSearchViewModelBase passes its configured limit plus one here, so a result count
        /// above that limit shows that more rows matched.
        /// </summary>
        public static List<ChartSearchChart> GetCharts(
            string dataSourceName, 
            IEnumerable<QueryFieldBase> searchFields, 
            DisplayColumnCollection displayColumns, 
            long maxRowCount)
        {
            var chartSearchDataAccess = new ChartSearchDataAccess(new DatabaseContext(dataSourceName), searchFields, displayColumns);
            return chartSearchDataAccess.GetCharts(maxRowCount);
        }

        #endregion
    }
}
