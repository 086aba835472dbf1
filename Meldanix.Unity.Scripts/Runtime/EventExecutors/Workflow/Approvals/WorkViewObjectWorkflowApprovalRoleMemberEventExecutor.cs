/*
 * Supplies a WorkView object to the approval role member script. SetParameters deserializes the
 * "WorkViewObject" element. When that gives an object, it overwrites the object's attribute values
 * with the deserialized "AttributeValues" list, if the element has one. BeforeExecuteEvent rejects
 * a missing object and wraps it with both property bags into the arguments the base class passes
 * to the script.
 */
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class WorkViewObjectWorkflowApprovalRoleMemberEventExecutor :
        WorkflowApprovalRoleMemberEventExecutor
    {
        #region Properties

        public Meldanix.Unity.WorkView.Object WorkViewObject { get; set; }

        private WorkflowApprovalArgs EventArgs { get; set; }

        protected override WorkflowApprovalArgs WorkflowApprovalArgs => EventArgs;

        #endregion

        #region Overridden Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var dspc = new DefaultSetParametersCollection(parameters);

            var wvoElement = dspc.GetParameter<Element>("WorkViewObject");
            Meldanix.Unity.WorkView.Object wvo = null;
            if (wvoElement != null)
            {
                wvo = new Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
                    .ObjectDeserializer(Application).Deserialize(wvoElement);
            }

            // Only try and deserialize the attribute values if the object exists.
            ElementList wvoElementAttributes = null;
            // Testing wvo rather than wvoElement also skips the attribute step when the
            // deserializer returns null for an element that is present.
            if (wvo != null)
            {
                // A missing "AttributeValues" property yields the null default, so the object
                // keeps whatever attribute values the object deserializer gave it.
                wvoElementAttributes =
                    wvoElement.GetRequestProperty("AttributeValues", (ElementList)null);
            }

            // Check if the Element exists and has Attribute Values.
            if (wvoElementAttributes != null)
            {
                // Then set them to the specified value.
                wvo.AttributeValues = new Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters
                    .Deserializers.AttributeValueDeserializer(Application)
                    .DeserializeList(wvoElementAttributes);
            }

            // Assigned only after the attribute values are in place, so WorkViewObject is either
            // null or the finished object.
            WorkViewObject = wvo;
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (WorkViewObject == null)
            {
                throw new InvalidParameterException(nameof(WorkViewObject));
            }

            EventArgs = new WorkflowApprovalArgs(WorkViewObject, SessionPropertyBag, ScopedPropertyBag);
        }

        #endregion
    }
}
