/*
 * Client workflow executor for a WorkView object. It reads an extra ClassID parameter and looks
 * the object up by class and ContentID. It builds the client event arguments around the object,
 * and before execution rejects an object that was not found.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class WorkViewObjectClientWorkflowEventExecutor : ClientWorkflowEventExecutor
  {
    public Meldanix.Unity.WorkView.Object Object { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      // ClassID is required; getParameter throws KeyNotFoundException when it is absent.
      long classId = this.getParameter<long>(parameters, "ClassID");
      this.Object = this.Application.WorkView.GetObject(classId,
                                                        this.ContentID);

      this.EventArgs = new ClientWorkflowEventArgs(this.Object,
                                                   this.Queue,
                                                   this.SessionPropertyBag,
                                                   this.ScopedPropertyBag,
                                                   this.PersistentPropertyBag,
                                                   this.BatchDocumentsRemaining,
                                                   this.ScriptResult);
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // Checked after the base class, so bag and argument errors come first.
      if (this.Object == null)
      {
        throw new EventExecutor.InvalidParameterException("ContentID");
      }
    }
  }
}
