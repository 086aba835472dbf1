/*
 * Registers the upload-to-DocuSign action with the workflow configuration framework. It supplies
 * the action's fixed type ID, localized name and help topic, and attributes that limit it to
 * document work items and declare two suspended task types. Each overridden getter returns a new
 * service bound to the module. The configuration and report services also receive this instance,
 * so they can reach the task type they belong to.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign
{
    /// <summary>
    /// Both suspended task types apply, one for creating the envelope and one for waiting on
    /// DocuSign metrics.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [SuspendedTaskType(SuspendedTaskType.CreateDocuSignEnvelope)]
    [SuspendedTaskType(SuspendedTaskType.WaitForDocuSignMetrics)]
    [TaskTypeOwner(TaskTypeOwner.Universal)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The action type is identified by this fixed GUID string, so changing it would detach
        /// existing actions from this service.
        /// </summary>
        public const string ActionTypeID = "06A72164-397C-46CE-9A57-FEC50A66C3A3";
        /// <summary>
        /// The localized name is resolved once, when the type is first initialized, and then passed
        /// to the base constructor by every instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_UPLOADTODOCUSIGN");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        { }
        
        public override long HelpTopicID => 10047;

        /// <summary>
        /// Related configuration is computed in Custom mode and limited to the content types
        /// declared by this class's attributes.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Custom, SupportedWorkItemContentTypes);


        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Supplies the dependency and validation services as well, which the envelope-complete
        /// rule does not override.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
        
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
    }
}
