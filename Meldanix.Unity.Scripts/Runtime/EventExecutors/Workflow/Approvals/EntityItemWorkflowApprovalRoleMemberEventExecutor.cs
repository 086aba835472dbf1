/*
 * Builds approval role member arguments that carry no document, only the session and scoped
 * property bags, which the base class has already checked for null.
 */
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class EntityItemWorkflowApprovalRoleMemberEventExecutor : WorkflowApprovalRoleMemberEventExecutor
    {
        #region Properties

        private WorkflowApprovalArgs EventArgs { get; set; }

        protected override WorkflowApprovalArgs WorkflowApprovalArgs => EventArgs;

        #endregion

        #region Overridden Methods

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // The typed null local fixes which constructor overload is chosen.
            Meldanix.Unity.Document doc = null;
            EventArgs = new WorkflowApprovalArgs(doc, SessionPropertyBag, ScopedPropertyBag);
        }

        #endregion
    }
}
