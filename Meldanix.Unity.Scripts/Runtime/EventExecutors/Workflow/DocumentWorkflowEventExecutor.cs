/*
 * Workflow executor for a document. SetParameters deserializes the Document element in addition to
 * the queue, bags, batch count and result that the base class reads. BeforeExecuteEvent lets the
 * base validate those, then rejects a missing document. It then builds the workflow event
 * arguments, which the base reaches in ExecuteEvent and AfterExecuteEvent through the
 * WorkflowEventArgs override.
 */
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class DocumentWorkflowEventExecutor : WorkflowEventExecutor
  {
    public Meldanix.Unity.Document Document { get; set; }

    private WorkflowEventArgs EventArgs { get; set; }

    protected override WorkflowEventArgs WorkflowEventArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element documentParm = collection.GetParameter<Element>("Document");
      // A missing element gives a null document here rather than an exception.
      this.Document = (documentParm != null) ? new Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(this.Application).Deserialize(documentParm) : null;
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.Document == null)
      {
        throw new EventExecutor.InvalidParameterException("Document");
      }

      // Carries the incoming ScriptResult into the arguments, so the script starts from the value
      // the caller sent.
      this.EventArgs = new WorkflowEventArgs(this.Document,
                                               this.Queue,
                                               this.SessionPropertyBag,
                                               this.ScopedPropertyBag,
                                               this.PersistentPropertyBag,
                                               this.BatchDocumentsRemaining,
                                               this.ScriptResult);
    }
  }
}
