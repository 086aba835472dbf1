/*
 * Registers the add-keyword-record action as a workflow task type. It sits in the keyword category
 * and is limited to documents and folders. It supplies configuration, validation, dependency,
 * report and import/export services, passing the shared module and, where needed, this task type.
 */
using System;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeKeywordCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Unlike the other actions, this one has a fixed GUID string as its ID, passed straight to
        /// the base constructor, rather than an ID derived from an ActionType value.
        /// </summary>
        public const string ActionTypeID = "F55138EB-FEA8-4559-BA9C-22370B186A76";

        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_ADD_KEYRECORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1128;

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        protected override ITaskTypeImportExportService GetImportExportService() => new ImportExportService(Module);
    }
}
