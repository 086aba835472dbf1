using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Core.WorkflowTablesQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Restricts a queue query to items whose owned status column is 0, meaning not owned.
    /// </summary>
    internal class NotOwnedSubQuery
    {
        /// <summary>
        /// Built once from table metadata; the 0 is written into the SQL text, not passed as a
        /// parameter.
        /// </summary>
        private static readonly string _notOwnedWhereClause = string.Format(
            " {0}.{1} = {2} ",
            UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias, // 0
            UnityWorkflowTablesQueryMeta.MainTableInfo.OwnedStatusColumnName, // 1
            0L); // 2

        private readonly ISession _session;
        private readonly IQueueQueryStrategy _queueQueryStrategy;

        public NotOwnedSubQuery(ISession session, IQueueQueryStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            _session = session;
            _queueQueryStrategy = strategy;
        }

        /// <summary>
        /// Builds FROM clause for Owned By or Group Member queue queries
        /// </summary>
        public bool GetFromClause(QueryGeneratorState queryState,
                                  QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            // For a general query being filtered by assignment LB will always have FROM clause
            return true; 
        }

        /// <summary>
        /// Builds Where clause for Owned By or Group Member queue queries
        /// </summary>
        public bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            queryState.Builder.Append(_notOwnedWhereClause);
            return true;
        }
    }
}
