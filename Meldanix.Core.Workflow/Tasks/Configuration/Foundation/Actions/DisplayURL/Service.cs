/*
 * Registers the DisplayURL action type with ServiceBase under the ID derived from
 * ActionType.DisplayURL and a localized name. It supplies the configuration, validation,
 * dependency, import/export XML and configuration report services, and each factory method creates
 * a new instance per call.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayURL;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [SuspendedTaskType(SuspendedTaskType.System)]
    [SuspendedTaskType(SuspendedTaskType.User)]
    [TaskTypeOwner(TaskTypeOwner.Process)]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
          : base(module, Service.ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_DISPLAY_URL"), TaskType.Action)
        { }

        /// <summary>
        /// Initialized before any instance constructor runs, so the constructor's base call
        /// receives this ID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DisplayURL);

        public override long HelpTopicID => 1048;

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => (ITaskTypeConfigurationService2)new ConfigurationService(this.Module, (ITaskTypeService)this);

        protected override ITaskTypeValidationService GetValidationService()
        {
            return (ITaskTypeValidationService)new ValidationService(this.Module);
        }

        /// <summary>
        /// The dependency and import/export services both read Mapping/Keyword elements, so they
        /// agree on which keyword types the configuration references.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return (ITaskTypeDependencyService)new DependencyService(this.Module);
        }

        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return (ITaskTypeImportExportXmlService)new ImportExportXmlService(this.Module);
        }

        /// <summary>
        /// The report service is given this task type, as the configuration service is.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => (ITaskTypeConfigurationReportService)new ConfigurationReportService(this.Module, (ITaskTypeService)this);
    }
}
