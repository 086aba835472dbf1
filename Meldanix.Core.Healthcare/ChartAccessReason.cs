using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class acts as a wrapper for the chart access reason item retrieved from the database.
    /// </summary>
    public class ChartAccessReason : CoreDataObjectContainerDataSourceBased<chartaccessreason>, IDataIndexedById
    {
        /// <summary>
        /// Create new instance.
        /// </summary>
        public ChartAccessReason()
        {
        }

        /// <summary>
        /// The ID of the ChartAccessReason.
        /// </summary>
        public long ID
        {
            // ID maps to the chtaccreasonnum column of the wrapped row.
            get { return dataObject.chtaccreasonnum; }
            set { dataObject.chtaccreasonnum = value; }
        }

        /// <summary>
        /// The description of the ChartAccessReason.
        /// </summary>
        public string Reason
        {
            get { return dataObject.chtaccreason; }
            set { dataObject.chtaccreason = value; }
        }

        /// <summary>
        /// Returns a list of ChartAccessReasons
        /// </summary>
        /// <returns>List of ChartAccessReason</returns>
        public static ChartAccessReasonList GetChartAccessReasons(string dataSourceName)
        {
            // The reasons are cached per data source, so edits only appear after that cache entry
            // is cleared.
            return CoreUtility.GetDatasourceCollection(dataSourceName,
                (dsn) =>
                {
                    // This factory runs only when the cache has no list for this data source.
                    return new ChartAccessReasonDataAccess(dsn).GetChartAccessReasons();
                },
                (CacheKey)CoreData.ChartAccessReasonList);
        }
    }

    /// <summary>
    /// Represents a list of ChartAccessReasons
    /// </summary>
    public class ChartAccessReasonList : DataObjectList<ChartAccessReason>
    {
    }
}
