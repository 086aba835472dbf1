/*
 * Registers the copy-property action as a Meldanix-owned, document-only task type in the property
 * category. It supplies configuration, validation, license, report and dependency services, each
 * created new per call from this module. Its meta keywords mark it as related to Unity, image and
 * form.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using System.Collections.Generic;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
    [TaskTypePropertyCategory]
    [TaskTypeOwner(TaskTypeOwner.Meldanix)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "663CDC6D-6A0D-4432-9D51-51339820B239";
        /// <summary>
        /// A static field, not a const, because the name is a localized string looked up when the
        /// type is initialized.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WFACTION_COPY_PROPERTY");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10004L;

        /// <summary>
        /// An iterator, so the three keywords are produced again on each enumeration.
        /// </summary>
        public override IEnumerable<string> MetaKeywords
        {
            get
            {
                yield return StandardMetaKeywords.Unity;
                yield return StandardMetaKeywords.Image;
                yield return StandardMetaKeywords.Form;
            }
        }

        /// <summary>
        /// Built from this module and this instance, giving the configuration service access to the
        /// task type.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
