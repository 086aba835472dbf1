/*
 * Supplies a folder to the approval condition script. SetParameters reads the "Folder" element and
 * deserializes it with FolderDeserializer. BeforeExecuteEvent requires that folder and packs it
 * with the queue and both property bags into the condition arguments the base class uses.
 * SetParameters has to run first, unless Folder was set through its public setter, or the check in
 * BeforeExecuteEvent throws.
 */
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Generic.Workflow;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class FolderWorkflowApprovalConditionEventExecutor :
        WorkflowApprovalConditionEventExecutor
    {
        #region Properties

        public Folder Folder { get; set; }

        private WorkflowApprovalConditionArgs EventArgs { get; set; }

        protected override WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs =>
            EventArgs;

        #endregion

        #region Overridden Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var dspc = new DefaultSetParametersCollection(parameters);

            var folderElement = dspc.GetParameter<Element>("Folder");
            // An absent element only leaves Folder null; the missing-folder error is raised later,
            // in BeforeExecuteEvent, not here.
            Folder = (folderElement == null)
                ? null
                : new FolderDeserializer(Application).Deserialize(folderElement);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (Folder == null)
            {
                throw new InvalidParameterException(nameof(Folder));
            }

            EventArgs = new WorkflowApprovalConditionArgs(Folder, Queue, SessionPropertyBag,
                ScopedPropertyBag);
        }

        #endregion
    }
}
