/*
 * Workflow executor for a WorkView object. SetParameters builds the object from its serialized
 * element in two steps. First it deserializes the object itself; then, when the element carries an
 * AttributeValues list, it deserializes the attribute values separately and assigns them to the
 * object. BeforeExecuteEvent requires the object after the base checks. It wraps the object, with
 * the queue, bags, batch count and incoming result, in the workflow event arguments.
 */
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;
using ElementList = Meldanix.Types.ElementList;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class WorkViewObjectWorkflowEventExecutor : WorkflowEventExecutor
  {
    public Meldanix.Unity.WorkView.Object WorkViewObject { get; set; }

    private WorkflowEventArgs EventArgs { get; set; }

    protected override WorkflowEventArgs WorkflowEventArgs => this.EventArgs;

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element itemToBePosted = collection.GetParameter<Element>("WorkViewObject");
      Meldanix.Unity.WorkView.Object deserializedItemToBePosted = null;
      if (itemToBePosted != null)
      {
        deserializedItemToBePosted = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.ObjectDeserializer(this.Application).Deserialize(itemToBePosted);
      }

      ElementList attributes = null;
      if (deserializedItemToBePosted != null)
      {
        // Looked up only when the object was deserialized. With the null default, attributes stays
        // null when the element has no AttributeValues entry.
        attributes = itemToBePosted.GetRequestProperty("AttributeValues", (ElementList)null);
      }

      if (attributes != null)
      {
        // Replaces the object's AttributeValues property with the separately deserialized list.
        deserializedItemToBePosted.AttributeValues = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.AttributeValueDeserializer(this.Application).DeserializeList(attributes);
      }

      // Stays null when no element arrived. BeforeExecuteEvent then throws, naming WorkViewObject.
      this.WorkViewObject = deserializedItemToBePosted;
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.WorkViewObject == null)
      {
        throw new EventExecutor.InvalidParameterException("WorkViewObject");
      }

      this.EventArgs = new WorkflowEventArgs(this.WorkViewObject,
                                               this.Queue,
                                               this.SessionPropertyBag,
                                               this.ScopedPropertyBag,
                                               this.PersistentPropertyBag,
                                               this.BatchDocumentsRemaining,
                                               this.ScriptResult);
    }
  }
}
