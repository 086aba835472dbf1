/*
 * Approval-condition executor for a WorkView object. Building the object takes two passes over the
 * same serialized element. First the object deserializer produces the object, then any
 * AttributeValues list on the element is deserialized separately and assigned to it.
 * BeforeExecuteEvent requires the object, which becomes the subject of the condition arguments
 * that the base class evaluates.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  using Meldanix.Unity.Workflow;
  using Element = Meldanix.Types.Element;
  using ElementList = Meldanix.Types.ElementList;

  internal class WorkViewObjectWorkflowApprovalConditionEventExecutor : WorkflowApprovalConditionEventExecutor
  {
    public Meldanix.Unity.WorkView.Object WorkViewObject { get; set; }

    private WorkflowApprovalConditionArgs EventArgs { get; set; }

    protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      var itemToBePosted = collection.GetParameter<Element>("WorkViewObject");
      Meldanix.Unity.WorkView.Object deserializedItemToBePosted = null;
      if (itemToBePosted != null)
      {
        deserializedItemToBePosted = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.ObjectDeserializer(this.Application).Deserialize(itemToBePosted);
      }

      ElementList attributes = null;
      if (deserializedItemToBePosted != null)
      {
        // Attributes are looked up only once an object exists to receive them. With the null
        // default, an element without AttributeValues leaves the list null and the object keeps
        // what the deserializer gave it.
        attributes = itemToBePosted.GetRequestProperty("AttributeValues", (ElementList)null);
      }

      if (attributes != null)
      {
        // Replaces the object's AttributeValues property with the separately deserialized list.
        deserializedItemToBePosted.AttributeValues = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.AttributeValueDeserializer(this.Application).DeserializeList(attributes);
      }

      // Null whenever the element was missing, which BeforeExecuteEvent reports as WorkViewObject.
      this.WorkViewObject = deserializedItemToBePosted;
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.WorkViewObject == null)
      {
        throw new EventExecutor.InvalidParameterException("WorkViewObject");
      }

      this.EventArgs = new WorkflowApprovalConditionArgs(this.WorkViewObject,
                                                           this.Queue,
                                                           this.SessionPropertyBag,
                                                           this.ScopedPropertyBag);
    }
  }
}
