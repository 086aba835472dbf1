/*
 * Registers the remove-document-from-reading-group action as a task type with ServiceBase. The
 * attributes place it in the document category, on document work items, with owner Alto. The
 * constructor passes the action type ID, the localized display name and TaskType.Action. The
 * factory overrides supply the configuration, validation, license and report services; each call
 * creates a new instance built on Module.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [TaskTypeOwner( TaskTypeOwner.Alto )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once per process from ActionType.RemoveDocFromRG and shared by every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.RemoveDocFromRG );

        public Service( ConfigurationModule module )
            : base(
                module,
                ActionTypeID,
                Strings.GetString( "STR_RC_WFACTION_DOC_REMOVE_DOC_FROM_READINGGROUP" ),
                TaskType.Action ) {}

        public override long HelpTopicID => 1074;

        /// <summary>
        /// Declares the related configuration in ConfigurationReport mode for the content types
        /// that the SupportsWorkItemContentType attribute lists.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(
                TaskTypeRelatedConfigurationInfoMode.ConfigurationReport,
                SupportedWorkItemContentTypes );

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(
                Module,
                this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        /// <summary>
        /// Returns a single related task type, the RaiseEvent action.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return WorkflowUtils.GetActionTypeID( ActionType.RaiseEvent )
                .AsEnumerable();
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service also receives this service as its task type service.
            return new ConfigurationReportService( Module, this );
        }
    }
}
