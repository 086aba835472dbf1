using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckChildWorkItemStatus;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckChildWorkItemStatus
{
    /// <summary>
    /// Native task type implementation for the 'Check Child Workitem Status' rule.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Process)]
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The RuleTypeID
        /// </summary>
        public const string RuleTypeID = "FD45DB08-AD85-4908-B110-31FE296D7403";

        /// <summary>
        /// Check Child Workitem Status 
        /// </summary>
        public static readonly string RuleName
            = Strings.GetString("STR_WFRULE_CHECKCHILDWORKITEMSTATUS");
        
        /// <summary>
        /// The rule is registered under RuleTypeID with the localized RuleName. AvailableIn limits
        /// it to processes, which matches the Process content type named in the class attribute.
        /// </summary>
        public Service(
            Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        /// <inheritdoc/>
        public override TaskTypeAvailableIn AvailableIn { get => TaskTypeAvailableIn.Processes; }

        /// <inheritdoc/>
        public override long HelpTopicID { get => 5055; }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration service uses the CheckChildWorkItemStatus TaskConfiguration. The
            // report service summarizes its IsInProgress setting.
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
