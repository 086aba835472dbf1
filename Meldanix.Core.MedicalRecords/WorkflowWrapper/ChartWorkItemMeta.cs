/*
 * Describes chart work items to the workflow engine through one shared instance: a case type with
 * no item types. Queries are built as ChartWorkItemQuery, lookups return a ChartWorkItem made from
 * the chart number, and the class is a fixed ChartWorkItemTypeClass. Every classID argument is
 * ignored.
 */
using System.Collections.Generic;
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
using System;
using Meldanix.Workflow;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WorkItemMeta;


namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class ChartWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// Created once when the type is initialized and handed out through Instance. The class
        /// keeps no other fields, so callers that share the instance share no data.
        /// </summary>
        private static readonly ChartWorkItemMeta _instance = new ChartWorkItemMeta();

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Case; }
        }

        public bool SupportsItemTypes
        {
            get { return false; }
        }

        internal static ChartWorkItemMeta Instance
        {
            get { return _instance; }
        }

        #region IWorkItemMeta Members

        public Meldanix.Workflow.WorkItemQuery.Query.IRelatedWorkItemQuery CreateRelatedItemsQuery(Meldanix.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            throw new NotImplementedException();
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy strategy)
        {
            // The strategy must implement IQueueQueryStrategyInternal, or the cast throws
            // InvalidCastException. The query builds its SQL in its constructor, so the strategy's
            // settings at this moment fix the SQL text.
            return new ChartWorkItemQuery(session, (Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal)strategy);
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy strategy, IWorkItemQuery originalQuery)
        {
            // A derived query can only be built from an existing ChartWorkItemQuery; any other
            // original, null included, throws InvalidOperationException.
            ChartWorkItemQuery original = originalQuery as ChartWorkItemQuery;

            if (original == null)
            {
                throw new System.InvalidOperationException("Invalid original IWorkItemQueryImpl");
            }
            return new ChartWorkItemQuery(session, (Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal)strategy, original);
        }

        public void DeleteWorkItem(Meldanix.ISession session, IWorkItem workItem)
        {
            throw new NotImplementedException();
        }

        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
            return false;
        }

        /// <summary>
        /// The class ID and security flag are ignored; the session must be an Meldanix.Core.Session
        /// or the cast throws.
        /// </summary>
        public IWorkItem FindWorkItem(Meldanix.ISession session, long id, long classID, bool applySecurity)
        {
            return ChartWorkItem.FromChartId((Meldanix.Core.Session)session, id);
        }

        public IWorkItemTypeClass GetWorkItemClass(Meldanix.ISession session, long classID)
        {
            // A new, constant class object is returned on each call, whatever classID is passed.
            return new ChartWorkItemTypeClass();
        }

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID)
        {
            // The same table, alias and column names are returned for every data source and class
            // ID.
            string tableName = "dranerel.chart";
            string tableAlias = "chart";
            return new WorkItemTypeTableInfo(tableName, tableAlias, "chtnum",
                "N/A", "chttitle", true);
        }

        #endregion
    }
}
