/*
 * Approval-condition executor for a folder. SetParameters deserializes the Folder element.
 * BeforeExecuteEvent lets the base class validate the property bags, then rejects a missing
 * folder. The folder becomes the subject of the condition arguments, which reach the base class's
 * Evaluate call through the WorkflowApprovalConditionArgs override.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  using Meldanix.Unity;
  using Meldanix.Unity.Workflow;
  using Element = Meldanix.Types.Element;

  internal class FolderWorkflowApprovalConditionEventExecutor : WorkflowApprovalConditionEventExecutor
  {
    public Folder Folder { get; set; }

    private WorkflowApprovalConditionArgs EventArgs { get; set; }

    protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element folderParm = collection.GetParameter<Element>("Folder");
      // A missing Folder element leaves the property null. The rejection happens later in
      // BeforeExecuteEvent, not here.
      this.Folder = (folderParm != null) ? new Services.MeldanixServices.Formatters.Deserializers.FolderDeserializer(this.Application).Deserialize(folderParm) : null;
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.Folder == null)
      {
        throw new EventExecutor.InvalidParameterException("Folder");
      }

      this.EventArgs = new WorkflowApprovalConditionArgs(this.Folder,
                                                           this.Queue,
                                                           this.SessionPropertyBag,
                                                           this.ScopedPropertyBag);
    }
  }
}
