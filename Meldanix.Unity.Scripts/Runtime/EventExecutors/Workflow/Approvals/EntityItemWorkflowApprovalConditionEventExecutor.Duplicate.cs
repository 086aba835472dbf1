/*
 * Builds approval condition arguments that carry no document, only the queue and the session and
 * scoped property bags, for the base condition executor to read through
 * WorkflowApprovalConditionArgs.
 */
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class EntityItemWorkflowApprovalConditionEventExecutor : WorkflowApprovalConditionEventExecutor
    {
        #region Properties

        private WorkflowApprovalConditionArgs EventArgs { get; set; }

        protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs => EventArgs;

        #endregion

        #region Overridden Methods

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // The typed null local fixes which constructor overload is chosen.
            Document doc = null;
            EventArgs = new WorkflowApprovalConditionArgs(doc, Queue, SessionPropertyBag, ScopedPropertyBag);
        }

        #endregion
    }
}
