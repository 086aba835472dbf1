/*
 * Supplies a folder to the approval role member script. SetParameters deserializes the "Folder"
 * element with FolderDeserializer. BeforeExecuteEvent runs the base checks on the property bags,
 * rejects a missing folder, and wraps the folder with both bags into the arguments the base class
 * passes to the script.
 */
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class FolderWorkflowApprovalRoleMemberEventExecutor :
        WorkflowApprovalRoleMemberEventExecutor
    {
        #region Properties

        public Folder Folder { get; set; }

        private WorkflowApprovalArgs EventArgs { get; set; }

        protected override WorkflowApprovalArgs WorkflowApprovalArgs => EventArgs;

        #endregion

        #region Overridden Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var dspc = new DefaultSetParametersCollection(parameters);

            var folderElement = dspc.GetParameter<Element>("Folder");
            // A missing element only leaves Folder null; the missing-folder error is raised later,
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

            EventArgs = new WorkflowApprovalArgs(Folder, SessionPropertyBag, ScopedPropertyBag);
        }

        #endregion
    }
}
