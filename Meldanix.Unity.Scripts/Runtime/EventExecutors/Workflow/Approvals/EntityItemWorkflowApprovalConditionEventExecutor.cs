/*
 * Approval-condition executor for entity items. It adds no parameters of its own and builds
 * condition arguments with a null document, alongside the queue and bags that the base class reads
 * and validates.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  internal class EntityItemWorkflowApprovalConditionEventExecutor : WorkflowApprovalConditionEventExecutor
  {
    private WorkflowApprovalConditionArgs EventArgs { get; set; }

    protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs => this.EventArgs;

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      Meldanix.Unity.Document document = null;

      // The typed local makes the null bind to the Document overload of the constructor.
      this.EventArgs = new WorkflowApprovalConditionArgs(document,
                                                           this.Queue,
                                                           this.SessionPropertyBag,
                                                           this.ScopedPropertyBag);
    }
  }
}
