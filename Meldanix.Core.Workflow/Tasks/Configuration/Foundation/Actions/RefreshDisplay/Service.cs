/*
 * Registers the refresh display workflow action as a system-category task that supports every work
 * item content type. It has a fixed help topic and a configuration service that exposes no pages.
 * Only the help topic and the configuration service factory are overridden here.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RefreshDisplay
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType( WorkItemType.All )]
    [TaskTypeOwnerAttribute( TaskTypeOwner.OnBase )]
    internal class Service : ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.RefreshDisplayActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_REFRESH_DISPLAY" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1068; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes itself as the task type service for the page-less configuration service.
            return new ConfigurationService( this.Module, this );
        }
    }
}
