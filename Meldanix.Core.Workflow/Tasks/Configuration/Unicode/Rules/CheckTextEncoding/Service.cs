/*
 * Registers the check-encoding rule as a document-only task type with a fixed ID and a localized
 * name. It supplies a new configuration service and a new report service on each call, both built
 * from this module and this instance.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        public const string RuleTypeID = "F9A74B03-F66E-4C05-9140-C8B115F90A52";
        /// <summary>
        /// A static field, not a const: the localized name is looked up once, when the type is
        /// initialized.
        /// </summary>
        public static string RuleName = Strings.GetString("STR_WFRULE_CHECK_TEXT_ENCODING");

        public Service(ConfigurationModule module) : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        public override long HelpTopicID => 5056L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
