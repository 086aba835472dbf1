/*
 * Registers the re-index document workflow action. Its attributes place it in the document
 * category, limit it to document work items and mark Completion as its suspended task type. The
 * class creates its configuration, validation and report services, each bound to the shared
 * module. The action type ID is computed once from the action type enum and handed to the base
 * constructor together with the localized name.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReIndexDocument
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [SuspendedTaskTypeAttribute( SuspendedTaskType.Completion )]
    [TaskTypeOwnerAttribute( TaskTypeOwner.OnBase )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Static and readonly, so the ID is resolved once and can be referenced without an
        /// instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.ReIndexDocumentActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_REINDEX_DOCUMENT" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            // Fixed help topic number for this action.
            get { return 1069; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes itself as the task type service, so the configuration service is bound to
            // this action.
            return new ConfigurationService( this.Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( this.Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( this.Module, this );
        }
    }
}
