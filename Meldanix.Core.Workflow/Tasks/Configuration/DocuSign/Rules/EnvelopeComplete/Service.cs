/*
 * Registers the DocuSign envelope-complete rule, a rule-type task limited to document work items,
 * with its fixed type ID, localized name and help topic. It supplies only configuration, report
 * and license services. Each getter builds a new instance bound to the module, and the
 * configuration and report services also get this instance.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Rules.EnvelopeComplete
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [TaskTypeOwner(TaskTypeOwner.Universal)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The rule type is identified by this fixed GUID string, so changing it would detach
        /// existing rules from this service.
        /// </summary>
        public const string RuleTypeID = "5E95089F-4A9F-4B24-AD56-05E7F6B66D6A";
        /// <summary>
        /// Resolved once, when the type is first initialized, and reused by every instance as the
        /// rule name passed to the base constructor.
        /// </summary>
        public static string RuleName = Strings.GetString("STR_DSENVELOPECOMPLETED");

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        { }
        
        public override long HelpTopicID => 10051;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }        
    }
}
