namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Actions.UploadToCIC
{
    using System;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Services;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow;

    /// <summary>
    /// The configuration service is the task type service component for the task.
    /// </summary>
    /// <seealso cref="Attributes.TaskTypeBrandingMetadataAttribute" />
    /// <seealso cref="Service" />
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "E746FC55-4C02-4794-B3FE-06B29CE8EDEA";

        public static string ActionName = Meldanix.Localization.Strings.GetString("STR_UPLOADTOCIC");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => (long)HelpTopicIDs.CIC_UploadToCIC;

        /// <summary>
        /// Marked obsolete, but its configuration, report and licence services are kept so that
        /// existing actions still load.
        /// </summary>
        public override bool IsObsolete => true;

        /// <summary>
        /// Gets the related configuration info for the task type.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.PanelDisabled, SupportedWorkItemContentTypes);


        /// <summary>
        /// Create a new Upload to CIC task type <see cref="IConfigurationService" />.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Create a new task type <see cref="IConfigurationReportService" />.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Create a new task type <see cref="ILicenseService" />.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
