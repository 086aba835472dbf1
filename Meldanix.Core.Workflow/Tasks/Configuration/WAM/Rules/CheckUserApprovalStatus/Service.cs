/*
 * Registers the user-approval-status rule: a fixed type ID, a localized name and TaskType.Rule go
 * to ServiceBase. The attributes place it in the approvals category, owned by the approvals
 * manager, for imaged items. Each Get method returns a new per-concern service built on the shared
 * Module. The configuration and report services also get this instance. Unlike the
 * item-approval-status and item-in-approval-process rules, this rule also overrides
 * GetDependencyService.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckUserApprovalStatus
{
    [TaskTypeApprovalsCategory]
    [TaskTypeOwner(TaskTypeOwner.ApprovalsManager)]
    [SupportsWorkItemContentType(WorkItemType.Imaged)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Type identifier handed to ServiceBase. It differs from the other approval rules' IDs.
        /// </summary>
        public const string RuleTypeID = "138DC3B2-FF3C-4B25-9CA3-6899C17FC424";

        /// <summary>
        /// The static field is initialized once per type, so the name reflects the language active
        /// on first use.
        /// </summary>
        public static string RuleName = Strings.GetString( "STR_WFRULE_CHKUSER_APPR_STATUS");

        public Service( ConfigurationModule module )
            : base( module, Service.RuleTypeID, Service.RuleName, TaskType.Rule )
        {
        }

        public override long HelpTopicID => 5048;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Returns the service whose defaults set UserFromType to 1.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new WFApprovalEngineLicenseService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // The dependency service is built from Module alone, like the validation and license
            // services.
            return new DependencyService( Module );
        }
    }
}
