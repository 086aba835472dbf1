using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// A plain list that is not made read-only itself; only the cached full list is read-only.
    /// </summary>
    public class RIMRetentionPlanSetPlanList 
        : DataObjectList<RIMRetentionPlanSetPlan>
    {
    }

    /// <summary>
    /// Represents a retention plan entry of a RIM retention plan set.
    /// </summary>
    public class RIMRetentionPlanSetPlan 
        : DataObjectContainer<rimretplansetplan>
    {
        private static DatasourceLoader<RIMRetentionPlanSetPlanList> retPlanLoader = new DatasourceLoader<RIMRetentionPlanSetPlanList>(loadRetPlans);

        /// <summary>
        /// Gets all rim retention plan set plans for the given data source.
        /// </summary>
        /// <param name="datasourceName">Database context to load the item from.</param>
        /// <returns>List of RIMRetentionPlanSetPlans.</returns>
        internal static RIMRetentionPlanSetPlanList GetRIMRetentionPlanSetPlans(string datasourceName)
        {
            // All plan-set rows for a database are cached together, and per-set lookups filter
            // this list.
            return CoreUtility.GetDatasourceCollection(datasourceName, 
                retPlanLoader, CacheKey.RIMRetentionPlanSetPlanList);
        }

        private static RIMRetentionPlanSetPlanList loadRetPlans(string dataSourceName)
        {
            var list = RecordsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllRIMRetentionPlanSetPlans();
            list.MakeReadOnly();
            return list;
        }

        /// <summary>
        /// Returns all plans for a given retentionPlanSetPlanNum.
        /// </summary>
        /// <param Name="dataSourceName">Data source the objects belongs to.</param>
        /// <param Name="rimRetPlanSetPlanNum">The RIMRetentionSetPlan to look up.</param>
        /// <returns>A list of RIMRetentionSetPlans.</returns>
        internal static RIMRetentionPlanSetPlanList
            GetRIMRetentionPlanSetPlansByRIMRetPlanSetNum(string dataSourceName, long rimRetPlanSetPlanNum)
        {
            // Builds a new list on every call. An unknown set number gives an empty list rather
            // than null.
            RIMRetentionPlanSetPlanList retList = new RIMRetentionPlanSetPlanList();
            foreach (RIMRetentionPlanSetPlan planSetPlan in
                GetRIMRetentionPlanSetPlans(dataSourceName))
            {
                if (rimRetPlanSetPlanNum == planSetPlan.RIMRetPlanSetPlanNum)
                {
                    retList.Add(planSetPlan);
                }
            }
            return retList;
        }

        /// <summary>
        /// ID of the RIM retention plan plan.
        /// </summary>
        private long RIMRetPlanSetPlanNum
        {
            get { return dataObject.rimretplansetnum; }
        }

        /// <summary>
        /// ID of the retention plan associated with this entry.
        /// </summary>
        internal long RetentionPlanNum
        {
            get { return dataObject.retentionplannum; }
        }

        /// <summary>
        /// ID of the keyword type.
        /// </summary>
        internal long KeywordTypeID
        {
            get { return dataObject.keytypenum; }
        }

        /// <summary>
        /// ID of the keyword value.
        /// </summary>
        internal string KeywordValue
        {
            get { return dataObject.keyvaluechar; }
        }
    }
}
