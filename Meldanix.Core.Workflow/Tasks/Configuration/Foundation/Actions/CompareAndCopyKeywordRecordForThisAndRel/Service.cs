/*
 * Registers the compare-and-copy keyword record action. The constructor supplies a fixed type ID,
 * a localized display name and TaskType.Action. The overrides create the configuration,
 * validation, dependency and report services, each bound to the same module. The attributes place
 * the action in the keyword category and declare Document as its supported work item content type.
 */
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    /// <summary>
    /// Represents the Compare And Copy Keyword Record For This And Related workflow action.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.EmailAdministration)]
    class Service : ServiceBase
    {
        public const string ActionTypeID = "CF884964-A1CF-4D1D-8E4E-BDD2C622F0DF";

        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_CMPCPY_KWRECS_THISREL"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1131L; }
        }

        /// <summary>
        /// Marks the related configuration as constructable and passes the same
        /// SupportedWorkItemContentTypes the action reports for itself.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Constructable,
                    SupportedWorkItemContentTypes);
            }
        }

        /// <summary>
        /// Passes this service as the ITaskTypeService so the configuration service can refer back
        /// to its task type. The report service below receives the same module and service pair.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
