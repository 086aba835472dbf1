/*
 * Registers the call-web-service action type: the static action type ID and a localized display
 * name go to the base constructor, and each protected factory override returns a new service built
 * on the shared Module, with the configuration and report services also given this instance.
 */
using System;
using System.Data;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWebService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
    /// <summary>
    /// Available for work items of any content type.
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.Any)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Static, so it is computed once for the type and shared by every instance and by the
        /// constructor call below.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.HTTPURLAction);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_CALL_WEB_SERVICE"), TaskType.Action) { }

        public override long HelpTopicID => (long)HelpTopicIDs.Action_CallWebService;

        /// <summary>
        /// This action also provides dependency and import/export services, because its XML holds
        /// keyword references that must be listed and remapped.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        /// <summary>
        /// The dependency and import/export services both read only the Method element chosen by
        /// the Settings protocol and methodName attributes, found through
        /// ImportExportXmlService.GetXmlMethod.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeImportExportXmlService GetImportExportXmlService() => new ImportExportXmlService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
