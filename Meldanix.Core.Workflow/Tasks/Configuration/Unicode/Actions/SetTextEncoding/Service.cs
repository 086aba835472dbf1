/*
 * Registers the set-text-encoding action as a document-only task type with a fixed ID and a
 * localized name. It hands out the configuration and report services that manage the single
 * TextEncoding setting. Each factory call builds a new service from this module, with this
 * instance as the task type service.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Actions.SetTextEncoding
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "0F5A419C-F715-4BC5-B4BD-5B35747370EB";
        /// <summary>
        /// A static field, not a const, because its value comes from a localized string lookup when
        /// the type is initialized.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_SET_TEXT_ENCODING");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10094L;

        /// <summary>
        /// Related configuration is aggregated over SupportedWorkItemContentTypes. The
        /// check-encoding rule has no such override.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Aggregate, SupportedWorkItemContentTypes);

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
