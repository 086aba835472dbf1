/*
 * Supplies the legacy workflow table metadata and SQL prefixes to the work-item-in-workflow base.
 * The base writes the FROM entry and the item id join. When filter ids are given, it adds a
 * comparison against the queue column or the lifecycle column, chosen by filterbyqueues. Both
 * constructors only pass their arguments on, so all filtering state lives in the base.
 */
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using System.Collections.Generic;
using WorkItemTableInfo = Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WorkItemInWorkflow
{
    /// <summary>
    /// Work-item-in-workflow element over the legacy workflow tables. It filters on either the
    /// lifecycle id or the queue id column.
    /// </summary>
    class LegacyWorkItemInWorkflowQueryElement : WorkItemInWorkflowQueryElementBase
    {
        private static readonly string _basicFromClause = $"{WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableName} {WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias}";
        /// <summary>
        /// The leading AND attaches the filter to the join condition the base class writes first.
        /// </summary>
        private static readonly string _basicLifecycleWhereClause = $"AND {WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.LifecycleIdColumnName} ";
        /// <summary>
        /// Same shape as the lifecycle prefix. With ids {3, 8} the base writes this text followed
        /// by " IN (?, ? ) ".
        /// </summary>
        private static readonly string _basicQueueWhereClause = $"AND {WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName} ";

        /// <summary>
        /// Without filter ids, the base list stays empty and queue filtering is off, so the WHERE
        /// clause holds only the join condition.
        /// </summary>
        public LegacyWorkItemInWorkflowQueryElement(Session session, WorkItemType contenttype, long contentclassid)
            : base(session, contenttype, contentclassid)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentclassid);
        }

        public LegacyWorkItemInWorkflowQueryElement(Session session, WorkItemType contenttype, long contentclassid,
            List<long> filterids, bool filterbyqueues)
            : base(session, contenttype, contentclassid, filterids, filterbyqueues)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentclassid);
            Guard.DoNotVerify(filterids);
        }

        protected override WorkItemTableInfo MainTableInfo => WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo;

        protected override string BasicFromClause => _basicFromClause;
        protected override string BasicQueueWhereClause => _basicQueueWhereClause;
        protected override string BasicLifecycleWhereClause => _basicLifecycleWhereClause;

        /// <summary>
        /// The base clone already gives the copy its own filter id list. The cast always succeeds
        /// because MemberwiseClone keeps the runtime type.
        /// </summary>
        public override object Clone()
        {
            return base.Clone() as LegacyWorkItemInWorkflowQueryElement;
        }

    }
}
