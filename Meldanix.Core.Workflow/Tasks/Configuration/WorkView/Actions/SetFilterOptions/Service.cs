/*
 * Registers the set-filter-options action type and wires it to its helper services. The
 * constructor passes the fixed ID, the localized name and TaskType.Action to ServiceBase. Each
 * Get…Service override creates a new helper bound to the shared Module. The configuration service
 * and the report service also receive this instance as their task-type service.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Dynamic;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    /// <summary>
    /// The filter-options action: object-scoped only, shown under the WorkView category, and run
    /// against WorkView items.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    [TaskTypeWorkViewCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkView)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fetched once, when the class is first initialized, and then passed to the base
        /// constructor as the display name.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFRULE_SET_FILTER_OPTIONS");
        /// <summary>
        /// The task-type identifier; saved configurations refer to it, so it must not change.
        /// </summary>
        public const string ActionTypeID = "436F6157-BAE9-416A-8EB7-6CD8FEB3629D";

        /// <summary>
        /// The ID, the name and the task kind are fixed here, so every instance registers the same
        /// action type.
        /// </summary>
        public Service(ConfigurationModule module) 
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 10027; }
        }

        public override TaskTypeAvailableIn AvailableIn
        {
            get
            {
                return TaskTypeAvailableIn.ObjectAction;
            }
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Supplies the service that enables property bags and fills in default XML when the
            // configuration is empty.
            return new ConfigurationService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            // Validation covers only the application and class selection.
            return new ValidationService(Module);
        }
        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // Passes this instance so the report service can reach the task-type information
            // through its base class.
            return new ConfigurationReportService(Module, this);
        }
    }
}
