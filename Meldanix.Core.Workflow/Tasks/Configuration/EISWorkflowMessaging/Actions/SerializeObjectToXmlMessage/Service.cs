/*
 * Registers the serialize-object-to-XML-message workflow action under a fixed type ID and a
 * localized name, for Document and WorkView work items. The Get methods supply this action's
 * configuration, report, validation, dependency, license and import/export services; each call
 * builds a new instance bound to the same module, and the configuration and report services also
 * receive this task type.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.WorkView)]
    [EISMessagingCategory]
    [TaskTypeOwner(TaskTypeOwner.OnBase)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A static field, so the localized name is looked up once when the type is initialized and
        /// is not refreshed afterwards.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WFACTION_SERIALIZE_OBJ_XMLMSG");
        public const string ActionTypeID = "676ED8BD-6A77-435A-8DF9-AC8A228FCFB7";

        public Service(ConfigurationModule module) :
            base(module, ActionTypeID, ActionName, TaskType.Action)
        { }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService(Module);
        }

        public override long HelpTopicID => 10115L;

        public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // A new info object is built on each get, inheriting related configuration for
                // documents and WorkView items.
                return Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Inherit,
                    SupportedWorkItemType.Document, SupportedWorkItemType.WorkviewItem);
            }
        }
    }
}
