/*
 * Registers the compare-message-item-type rule. The base constructor receives a fixed GUID string,
 * a localized name and TaskType.Rule. The attributes place the rule in the EIS messaging category,
 * for WorkView content owned by content workflow. Each Get override creates a new instance of one
 * of the rule's services and passes Module; the configuration and report services also receive
 * this instance as the ITaskTypeService. Licensing comes from the EIS messaging LicenseService in
 * the parent namespace.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    /// <summary>
    /// Service information for the Rule work flow item.
    /// </summary>
    [EISMessagingCategory]
    [SupportsWorkItemContentType( WorkItemType.WorkView )]
    [TaskTypeOwner( TaskTypeOwner.ContentWorkFlow )]
    internal class Service : ServiceBase
    {
        public const string RuleTypeID = "5D876113-F471-4FD0-AE76-C9060192C609";

        /// <summary>
        /// A static initializer runs once per type, so the name keeps the localized string from
        /// that single lookup.
        /// </summary>
        public static string RuleName = Localization.Strings.GetString( "STR_WF_COMPARE_MESSAGEITEMTYPE" );

        public Service( ConfigurationModule module ) : base( module, RuleTypeID, RuleName, TaskType.Rule )
        {
        }

        public override long HelpTopicID { get { return 10098; } }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module,this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {

            return new ConfigurationReportService( Module, this );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }       

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }
    }
}
