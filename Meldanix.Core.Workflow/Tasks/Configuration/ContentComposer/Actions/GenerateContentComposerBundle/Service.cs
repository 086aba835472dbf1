/*
 * Registers the Generate Content Composer Bundle action with the workflow. The attributes declare
 * which work item content types it accepts, and the constructor passes its fixed type ID,
 * localized name and TaskType.Action to ServiceBase. The Get...Service overrides then create the
 * configuration, validation, license, report and dependency services for this task type. The
 * configuration and report services receive this instance as their task type service.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using static Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    /// <remarks>
    /// <see cref="ServiceBase" />
    /// </remarks>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.PaginatedDocument)]
    [SupportsWorkItemContentType(WorkItemType.StoredForLater)]
    [TaskTypeOwner(TaskTypeOwner.OnBase)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "15BF1A7D-B8E3-4828-84D2-7A8C58F459A8";

        /// <summary>
        /// The name is looked up once, when the type is initialized, and then reused by every
        /// instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_CCM_GENERATE_CONTCOMP_BUNDLE");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        { }

        public override long HelpTopicID => 1149;

        /// <summary>
        /// Related configuration uses the Specified mode, with documents as the supported work item
        /// type.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => Create(TaskTypeRelatedConfigurationInfoMode.Specified, SupportedWorkItemType.Document);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}
