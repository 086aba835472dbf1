/*
 * Workflow executor for entity items. It reads nothing beyond the base parameters. After the base
 * validation it builds workflow event arguments whose content is a null document.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class EntityItemWorkflowEventExecutor : WorkflowEventExecutor
  {
    private WorkflowEventArgs EventArgs { get; set; }

    protected override WorkflowEventArgs WorkflowEventArgs => this.EventArgs;

    protected override void BeforeExecuteEvent()
    {
      // A typed local, so the null binds to the Document constructor overload. Declaring it before
      // the base call has no effect on validation.
      Meldanix.Unity.Document document = null;

      base.BeforeExecuteEvent();

      this.EventArgs = new Meldanix.Unity.Workflow.WorkflowEventArgs(document,
                                               this.Queue,
                                               this.SessionPropertyBag,
                                               this.ScopedPropertyBag,
                                               this.PersistentPropertyBag,
                                               this.BatchDocumentsRemaining,
                                               this.ScriptResult);
    }
  }
}
