/*
 * Supplies the Unity workflow main table, its FROM text and a WHERE prefix to the queue element
 * base, which appends the queue comparison and builds the select list from the columns chosen
 * here. The prefix always excludes rows with nonzero flags before the queue filter. The column set
 * is picked once, in the constructor, from the strategy's settings and work item type.
 */
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;
using QueueQueryElementStrategy = Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements
{
    /// <summary>
    /// Queue element over the Unity workflow tables.
    /// </summary>
    internal class UnityStandardQueueQueryElement : StandardQueueQueryElementBase
    {
        /// <summary>
        /// Table name and alias separated by a space. It is computed once per type because it reads
        /// only static table metadata.
        /// </summary>
        private static readonly string _basicFromClause = string.Format("{0} {1}",
            WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo.TableName,
            WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias);

        /// <summary>
        /// The trailing space separates the queue column from the base's " = ? " or " IN (...)".
        /// For two ids the full predicate reads "&lt;alias&gt;.flags = 0 AND
        /// &lt;alias&gt;.&lt;queue column&gt;  IN (?, ? ) ".
        /// </summary>
        private static readonly string _basicWhereClause = string.Format(
            "{0}.{1} ",
            WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias,
            WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName);

        private readonly QueueQueryElementStrategy _queueQueryStrategy;
        private readonly bool _includeCommonLegacyAndGenericColumnsOnly;

        public UnityStandardQueueQueryElement(ISession session, QueueQueryElementStrategy strategy)
            : base(session, strategy)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(strategy);

            // The base constructor has already run but does not read WorkflowTablesSelectColumns.
            // The base reads it lazily, on the first use of SelectColumns, and by then this flag
            // is set.
            _queueQueryStrategy = strategy;
            // Only legacy-queue queries on the default work item type are limited to the basic
            // column set.
            _includeCommonLegacyAndGenericColumnsOnly = strategy.Settings.IncludeLegacyQueues && strategy.WorkItemType == WorkItemType.Default;
        }

        protected override Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo MainTableInfo
            => WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo;

        protected override string BasicFromClause => _basicFromClause;
        /// <summary>
        /// Rows with nonzero flags are always excluded. The queue filter in the base class is
        /// appended after this prefix.
        /// </summary>
        protected override string BasicWhereClause
            => WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias + ".flags = 0 AND " + _basicWhereClause;

        protected override List<KeyValuePair<DisplayItemAttribute, string>> WorkflowTablesSelectColumns
        {
            get
            {
                if (_includeCommonLegacyAndGenericColumnsOnly)
                {
                    return WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.BasicWorkflowDisplayColumns;
                }
                return WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.AllWorkflowDisplayColumns;
            }
        }

        /// <summary>
        /// The copy shares the strategy and, if SelectColumns was already read, the base's cached
        /// column list.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone() as UnityStandardQueueQueryElement;
        }
    }
}
