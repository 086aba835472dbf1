using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using System;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// The Add To Medical Record Chart Service.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Medical)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The Add To Medical Record Chart Action Type ID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.AddToMedicalRecordChartID);

        /// <summary>
        /// Initializes a new instance of the <see cref="Service" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_MED_ADDTO_MEDRECORDCHART"), TaskType.Action)
        {
        }

        /// <summary>
        /// Gets the Help Topic Id.
        /// </summary>
        public override long HelpTopicID => 1003;

        /// <summary>
        /// Gets the value to determine if this Task Type is Obsolete.
        /// </summary>
        /// <value>The value to determine if this Task Type is obsolete.</value>
        public override bool IsObsolete => true;

        /// <summary>
        /// Gets the value representing the reason this Task Type is Obsolete.
        /// </summary>
        /// <value>The value representing the reason this Task Type is obsolete.</value>
        public override string IsObsoleteMessage => Meldanix.Localization.Strings.GetString("STR_ADDTOCHART_WILL_BE_SKIPPED");

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <returns>The configuration service.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration service returns no pages, so the action has nothing to set.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the validation service.
        /// </summary>
        /// <returns>The validation service.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation always succeeds, because the action has no settings to check.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Gets the license service.
        /// </summary>
        /// <returns>The license service.</returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Licensing decides whether the action is available. It stays obsolete either way, and
            // IsObsoleteMessage supplies the text shown.
            return new LicenseService(Module);
        }
    }
}
