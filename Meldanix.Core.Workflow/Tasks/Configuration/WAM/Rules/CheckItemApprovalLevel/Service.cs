/*
 * Registers the check-item-approval-level rule type, passing TaskType.Rule to the base rather than
 * TaskType.Action. It supplies new configuration, validation, report and license services on each
 * request.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalLevel
{
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [TaskTypeOwner( TaskTypeOwner.WfApprovalEngine )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Localized rule name, read at class initialization and passed with RuleTypeID to the base
        /// constructor.
        /// </summary>
        public static string RuleName = Strings.GetString( "STR_WFRULE_CHK_APPR_LEVEL" );

        public const string RuleTypeID = "9BA94178-C4BD-4BF6-A665-A3888B4E2324";

        public override long HelpTopicID => 5049;

        public Service( ConfigurationModule module )
            : base( module, RuleTypeID, RuleName, TaskType.Rule )
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService( Module, this );

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService( Module );

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
           => new ConfigurationReportService( Module, this );

        /// <summary>
        /// Uses the same license service as the approval actions in this document.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService() => new WFApprovalEngineLicenseService( Module );
    }
}
