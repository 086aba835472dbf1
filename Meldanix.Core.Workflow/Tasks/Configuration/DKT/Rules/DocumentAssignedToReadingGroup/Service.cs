/*
 * Registers the document-assigned-to-reading-group rule as a task type with ServiceBase, passing
 * the rule type ID, the localized name and TaskType.Rule. The attributes limit it to document work
 * items under owner Alto. The factory overrides create new validation, configuration, license and
 * report services on Module. Related task types and related configuration info are not overridden
 * here.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [TaskTypeOwner( TaskTypeOwner.Alto )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from RuleType.DocAssignedToReadingGroup and shared by every instance.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( RuleType.DocAssignedToReadingGroup );

        public Service( ConfigurationModule module )
            : base(
                module,
                RuleTypeID,
                Strings.GetString( "STR_RC_WFRULE_DOC_ASSIGNED_TO_READGROUP" ),
                TaskType.Rule ) {}

        public override long HelpTopicID => 5018;

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration service receives this service as its task type service, like the
            // report service below.
            return new ConfigurationService(
                Module,
                this );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
    }
}
