/*
 * Query state that supplies the workflow query's primary element by delegating to the strategy
 * given at construction.
 */
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkflowTablesQuery
{
    /// <summary>
    /// A query state for use with WorkflowTablesQuery.
    /// </summary>
    internal class WorkflowTablesQueryState : QueryState
    {

        #region Fields

        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        #endregion


        #region Constructors

        public WorkflowTablesQueryState(IQueueQueryStrategyInternal characteristics)
        {
            // A null strategy is rejected here, so CreatePrimaryQueryElement can use it without a
            // check.
            Guard.VerifyArgumentNotNull(characteristics, "characteristics");
            _queueQueryStrategy = characteristics;
        }

        #endregion

        #region Methods

        public override IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd)
        {
            // Neither argument is checked. The clause description is ignored, only the session is
            // passed on, and the strategy is asked for a new standard element on every call.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(qcd);
            return _queueQueryStrategy.CreateStandardQueryElement(session);
        }

        #endregion
    }
}
