/*
 * Client workflow executor for a document. After the base reads the parameters, it looks the
 * document up by ContentID and builds the client event arguments from it. Before execution it
 * rejects a document that was not found and reports the ContentID parameter, since that is where
 * the lookup key came from.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class DocumentClientWorkflowEventExecutor : ClientWorkflowEventExecutor
  {
    public Meldanix.Unity.Document Document { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      this.Document = this.Application.Core.GetDocumentByID(this.ContentID);

      this.EventArgs = new ClientWorkflowEventArgs(this.Document,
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

      // Runs after the base checks, so missing bags or missing arguments are reported first.
      if (this.Document == null)
      {
        throw new EventExecutor.InvalidParameterException("ContentID");
      }
    }
  }
}
