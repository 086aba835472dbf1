/*
 * Workflow executor for an Enterprise Integration Server message item. It deserializes the
 * EISMessageItem element with the integration server's deserializer. BeforeExecuteEvent requires
 * the item after the base class's checks. The item is then wrapped in workflow event arguments
 * with the queue, the three property bags, the batch count and the incoming script result read by
 * the base class.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
    using Meldanix.Unity.EnterpriseIntegrationServer;
    using Meldanix.Unity.Scripts.Utilities;
    using Meldanix.Unity.Workflow;
    using Element = Meldanix.Types.Element;

    internal class EISMessageItemWorkflowEventExecutor : WorkflowEventExecutor
    {
        public EISMessageItem EISMessageItem { get; set; }

        private WorkflowEventArgs EventArgs { get; set; }

        protected override WorkflowEventArgs WorkflowEventArgs => this.EventArgs;

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

            Element eISMessageItem = collection.GetParameter<Element>("EISMessageItem");
            EISMessageItem messageItem = null;
            if (eISMessageItem != null)
            {
                // Attempted only when the element exists. Otherwise the item stays null and
                // BeforeExecuteEvent reports EISMessageItem.
                messageItem = new global::Meldanix.Unity.EnterpriseIntegrationServer.Services.MeldanixServices.Formatters.Deserializers.EISMessageItemDeserializer(this.Application).Deserialize(eISMessageItem);
            }

            this.EISMessageItem = messageItem;
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (this.EISMessageItem == null)
            {
                throw new EventExecutor.InvalidParameterException("EISMessageItem");
            }

            // The base ExecuteEvent raises the workflow event with these arguments, and
            // AfterExecuteEvent reads ScriptResult back from them.
            this.EventArgs = new WorkflowEventArgs(this.EISMessageItem,
                                                   this.Queue,
                                                   this.SessionPropertyBag,
                                                   this.ScopedPropertyBag,
                                                   this.PersistentPropertyBag,
                                                   this.BatchDocumentsRemaining,
                                                   this.ScriptResult);
        }
    }
}
