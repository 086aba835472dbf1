/*
 * Registers the reload item workflow action as a system-category task for every work item content
 * type. It is identified by the reload-work-item action type and overrides only the help topic and
 * the configuration service, whose page list is empty.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReloadItem
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType( WorkItemType.All )]
    [TaskTypeOwnerAttribute( TaskTypeOwner.OnBase )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved once when the class is first used; the base constructor receives this same
        /// value.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.ReloadWorkItemActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_WFACTION_RELOAD_ITEM" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1070; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Binds the page-less configuration service to this action by passing itself as the
            // task type service.
            return new ConfigurationService( this.Module, this );
        }
    }
}
