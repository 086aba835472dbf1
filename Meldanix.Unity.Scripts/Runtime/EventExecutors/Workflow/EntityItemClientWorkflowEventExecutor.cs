/*
 * Client workflow executor for entity items. It resolves no content from ContentID and builds the
 * client event arguments with a null document. The base class's EventArgs check therefore passes
 * and the base flow runs unchanged.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class EntityItemClientWorkflowEventExecutor : ClientWorkflowEventExecutor
  {
    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      // The cast picks the Document overload of the constructor for the null argument.
      this.EventArgs = new ClientWorkflowEventArgs((Meldanix.Unity.Document)null,
                                                     this.Queue,
                                                     this.SessionPropertyBag,
                                                     this.ScopedPropertyBag,
                                                     this.PersistentPropertyBag,
                                                     this.BatchDocumentsRemaining,
                                                     this.ScriptResult);
    }
  }
}
