/*
 * Workflow executor for a folder. SetParameters deserializes the Folder element alongside the base
 * parameters. BeforeExecuteEvent lets the base check the bags and batch count, then rejects a
 * missing folder. It builds the workflow event arguments, which the base class raises through the
 * WorkflowEventArgs override.
 */
using Meldanix.Unity;
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class FolderWorkflowEventExecutor : WorkflowEventExecutor
  {
    public Meldanix.Unity.Folder Folder { get; set; }

    private WorkflowEventArgs EventArgs { get; set; }

    protected override WorkflowEventArgs WorkflowEventArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element folderParm = collection.GetParameter<Element>("Folder");
      // Unlike the client folder executor, this one receives the folder serialized rather than
      // looking it up by ID.
      this.Folder = (folderParm != null) ? new Services.MeldanixServices.Formatters.Deserializers.FolderDeserializer(this.Application).Deserialize(folderParm) : null;
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.Folder == null)
      {
        // A missing element and a failed deserialization both end here as a null folder.
        throw new EventExecutor.InvalidParameterException("Folder");
      }

      this.EventArgs = new WorkflowEventArgs(this.Folder,
                                               this.Queue,
                                               this.SessionPropertyBag,
                                               this.ScopedPropertyBag,
                                               this.PersistentPropertyBag,
                                               this.BatchDocumentsRemaining,
                                               this.ScriptResult);
    }
  }
}
