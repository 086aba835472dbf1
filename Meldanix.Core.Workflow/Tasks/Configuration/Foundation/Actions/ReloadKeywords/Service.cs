/*
 * Registers the reload keywords workflow action in the document category. The
 * SupportsWorkItemContentType attribute is applied twice, once per type, so the action accepts
 * both document and folder work items. Only the help topic and a page-less configuration service
 * are overridden.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReloadKeywords
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [SupportsWorkItemContentType( WorkItemType.Folder )]
    [TaskTypeOwnerAttribute( TaskTypeOwner.OnBase )]
    internal class Service : ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.ReloadKeywordsActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_RELOAD_KEYWORDS" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1071; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes itself as the task type service so the configuration service is tied to this
            // action.
            return new ConfigurationService( this.Module, this );
        }
    }
}
