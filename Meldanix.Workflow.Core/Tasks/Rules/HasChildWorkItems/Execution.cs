/*
 * Returns ExecutionResult.True when the work item has at least one child work item. It asks the
 * child work item service for the children of the item using the All completion filter and checks
 * only whether any are returned.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.HasChildWorkItems;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks.Rules.HasChildWorkItems
{
    /// <summary>
    /// Checks if the item has any child work items
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields (1) 

        /// <summary>
        /// Supplies the sequence of child work item records that Execute tests for emptiness.
        /// </summary>
        private readonly IChildWorkItemService _childItemSrvs;

        #endregion Fields 

        #region Constructors (1) 

        public Execution(IChildWorkItemService childWorkItemService)
        {
            Guard.VerifyArgumentNotNull(childWorkItemService, "childWorkItemService");
            _childItemSrvs = childWorkItemService;
        }

        #endregion Constructors 

        #region Overrides of ExecutionBase<IWorkItem>

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult result = ExecutionResult.False;

            // Any() stops at the first child found, so the result depends only on whether the
            // sequence is empty, not on how many children there are.
            IEnumerable<Meldanix.Workflow.ChildWorkItems.IChildWorkItemInfo> childWorkItems =
                _childItemSrvs.GetChildWorkItemIdsForParentItem(session, item, Meldanix.Workflow.ChildWorkItems.ChildWorkItemCompleteStatus.All);
            if (childWorkItems.Any())
            {
                result = ExecutionResult.True;
            }

            return result;
        }

        #endregion Overrides of ExecutionBase<IWorkItem>
    }
}
