/*
 * Registers the remove-hold-on-managed-folder workflow action for document work items in the
 * document category. Unlike the other action services alongside it, it carries no TaskTypeOwner
 * attribute. It adds a license service, so the action's availability depends on the SystemManager
 * product license.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveHoldOnManagedFolder
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    internal class Service : ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.RemoveHoldOnManagedFolderActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_REMOVE_HOLD_ON_MANAGED_FOLDER" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1076; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( this.Module, this );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // The license checks live in LicenseService, created fresh here with the same module.
            return new LicenseService( this.Module );
        }
    }
}
