/*
 * Registers the UnLinkMRN action as a system-category action for document and folder queues. It
 * wires up the configuration, validation, report, import/export and dependency services, and each
 * getter builds a new service instance around the shared Module.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Text;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier passed to the base, so the task type is registered under this ID.
        /// </summary>
        public const string ActionTypeID = "95AB78D4-00E5-4605-9226-47E6C735BDA3";
        /// <summary>
        /// Resolved once, when the type is first initialized, so the name reflects the localized
        /// strings available at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_OS_UNLINK_MRN");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// The configuration and report services receive this instance as their ITaskTypeService.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        public override long HelpTopicID
        {
            // Fixed help topic number returned for this action.
            get { return 10072; }
        }

    }
}
