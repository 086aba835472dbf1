/*
 * Defines both the configuration service and the service for the remove-item-from-all-life-cycles
 * action. The configuration service sets three options to false by default. Service registers the
 * action as a system task for all work item content types and marks it as a stand-alone action in
 * its related configuration info. It names the remove-document action as its related task type and
 * creates the configuration and report services.
 */
using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveItemFromAllLifeCycles;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromAllLifeCycles
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // All three options start off. RemoveUserAssignments and RemovePersistProps are the
            // same keys that the report service reads back as bools.
            args.Configuration.Set( "IsBreakProcessing", false );
            args.Configuration.Set( "RemoveUserAssignments", false );
            args.Configuration.Set( "RemovePersistProps", false );
        }
    }

    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType( WorkItemType.All )]
    [TaskTypeOwnerAttribute( TaskTypeOwner.OnBase )]
    internal class Service : ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.RemoveDocumentFromAllLifeCyclesActionType );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_REMOVE_DOCUMENT_FROM_ALL_LIFECYCLES" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1072; }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            // Built fresh on each get from the stand-alone mode and this service's supported
            // content types.
            get { return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.ActionStandAlone, this.SupportedWorkItemContentTypes ); }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( this.Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // Report service that renders the break type and the two removal check boxes for this
            // action.
            return new ConfigurationReportService( this.Module, this );
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // A single-item sequence holding the remove-document action type ID, computed again on
            // each call.
            return EnumerableUtils.AsEnumerable( WorkflowUtils.GetActionTypeID( ActionType.RemoveDocumentActionType ) );
        }
    }
}
