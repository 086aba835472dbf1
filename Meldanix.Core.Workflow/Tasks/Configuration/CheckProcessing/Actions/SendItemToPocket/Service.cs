using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket
{
    /// <summary>
    /// The Send Item To Pocket configuration <see cref="TaskTypeServiceBase" /> is the <see cref="ITaskTypeService" /> component for the task.
    /// </summary>
    /// <see cref="Attributes.TaskTypeBrandingMetadataAttribute" />
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "5014085E-B2ED-4828-9DEA-59136F6781EC";

        public static string ActionName = Meldanix.Localization.Strings.GetString("STR_SEND_ITEM_TO_POCKET");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Create a new Send Item To Pocket task type <see cref="IConfigurationService" />
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Create a new Send Item To Pocket task type <see cref="IValidationService" />
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        /// <summary>
        /// Create a new Send Item To Pocket task type <see cref="ILicenseService" />
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        /// <summary>
        /// Create a new Send Item To Pocket <see cref="IConfigurationReportService" />
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// This help topic is distinct from the task's name string.
        /// </summary>
        public override long HelpTopicID => (long)HelpTopicIDs.CheckSendItemToPocket;
    }
}
