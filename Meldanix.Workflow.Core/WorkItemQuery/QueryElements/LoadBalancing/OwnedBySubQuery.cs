/*
 * Builds the WHERE condition that keeps only items whose owner column equals a chosen user,
 * optionally followed by coverage conditions. The user is the strategy's assignee for Owner lists
 * and the session's own user for All and Allowed lists. Other list types add no condition. The
 * FROM step writes nothing and reports true.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.Core.WorkflowTablesQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    internal class OwnedBySubQuery
    {
        /// <summary>
        /// Built once from the main table metadata. With alias w and owner column c it reads "w.c =
        /// ? ", and the trailing space comes before any coverage text.
        /// </summary>
        private static readonly string _ownedByWhereClause = string.Format(
            "{0}.{1} = ? ",
            UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias, // 0
            UnityWorkflowTablesQueryMeta.MainTableInfo.OwnerNumColumnName); // 1

        private readonly ISession _session;
        private readonly IQueueQueryStrategy _queueQueryStrategy;
        /// <summary>
        /// May be null, in which case the owner test stands alone.
        /// </summary>
        private readonly CoverageQuery _coverageQuery;

        public OwnedBySubQuery(ISession session, IQueueQueryStrategy strategy, CoverageQuery coverageQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            Guard.DoNotVerify(coverageQuery);
            _session = session;
            _queueQueryStrategy = strategy;
            _coverageQuery = coverageQuery;
        }

        /// <summary>
        /// Builds FROM clause for Owned By or Group Member queue queries
        /// </summary>
        public bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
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

            // A value of 0 means no owner filter, and list types not named in the switch keep that
            // value.
            long assigneeId = 0;
            switch (_queueQueryStrategy.Settings.ListType)
            {
                case QueueQueryListType.Owner:
                    assigneeId = _queueQueryStrategy.Settings.AssigneeID;
                    break;
                case QueueQueryListType.All:
                case QueueQueryListType.Allowed:
                    // All and Allowed lists filter on the logged-in session user rather than the
                    // configured assignee.
                    assigneeId = _session.User.ID;
                    break;
            }

            // An assignee ID of 0 also skips the filter, so an Owner list with AssigneeID 0 adds
            // nothing.
            if (assigneeId != 0)
            {
                queryState.Builder.Append(_ownedByWhereClause);
                queryState.AddParameter(DataType.Number, assigneeId);

                if (_coverageQuery != null)
                {
                    // Coverage text is appended directly after the owner parameter, so its own
                    // parameters follow in order.
                    _coverageQuery.Where(queryState);
                }
            }

            // Returns true even when nothing was appended.
            return true;
        }
    }
}
