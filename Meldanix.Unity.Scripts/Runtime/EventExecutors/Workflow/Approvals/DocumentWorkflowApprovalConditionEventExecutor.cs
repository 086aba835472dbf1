/*
 * Approval-condition executor for a document. It reads the serialized Document parameter in
 * addition to the queue and property bags that the base class reads. It requires the document
 * before the condition runs and builds the condition arguments around it. The base class's
 * Evaluate call uses those arguments through the WorkflowApprovalConditionArgs override.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  using Meldanix.Unity;
  using Meldanix.Unity.Workflow;
  using Element = Meldanix.Types.Element;

  internal class DocumentWorkflowApprovalConditionEventExecutor : WorkflowApprovalConditionEventExecutor
  {
    public Document Document { get; set; }

    private WorkflowApprovalConditionArgs EventArgs { get; set; }

    protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element documentParm = collection.GetParameter<Element>("Document");
      this.Document = (documentParm != null) ? new Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(this.Application).Deserialize(documentParm) : null;
    }

    protected override void BeforeExecuteEvent()
    {
      // The base checks the property bags first, so a missing bag is reported before a missing
      // document.
      base.BeforeExecuteEvent();

      if (this.Document == null)
      {
        // The parameter named is Document because the value came from that serialized element.
        throw new EventExecutor.InvalidParameterException("Document");
      }

      this.EventArgs = new WorkflowApprovalConditionArgs(this.Document,
                                                           this.Queue,
                                                           this.SessionPropertyBag,
                                                           this.ScopedPropertyBag);
    }
  }
}
