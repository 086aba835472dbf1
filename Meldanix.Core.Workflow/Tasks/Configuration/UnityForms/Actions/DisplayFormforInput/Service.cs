/*
 * Registers the 'Display Form for Input' action. Its attributes declare the category, the work
 * item content types it accepts (document, folder and form instance), its suspended task type and
 * its owner. The constructor passes the fixed type ID, the localized name and TaskType.Action to
 * the base. Each Get...Service override returns a new service built on the shared Module, and the
 * configuration and report services also receive this instance.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput
{
    [TaskTypeFormsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [SupportsWorkItemContentType(WorkItemType.FormInstance)]
    [SuspendedTaskType(SuspendedTaskType.AutoCreateDocumentWithRelationship)]
    [TaskTypeOwner(TaskTypeOwner.Unity)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier for this action type, passed to the base constructor.
        /// </summary>
        public const string ActionTypeID = "C7E27118-64F9-4530-9BF4-A415D7D73032";
        /// <summary>
        /// Resolved once, when the type is first used, so the name keeps the localization active at
        /// that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_UFORMS_DISPLAYFORMFORINPUTACTION");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10006;

        public override IEnumerable<string> MetaKeywords
        {
            get
            {
                // Keywords are yielded in this order on each enumeration.
                yield return StandardMetaKeywords.Unity;
                yield return StandardMetaKeywords.Image;
                yield return StandardMetaKeywords.Form;
            }
        }

        /// <summary>
        /// Called by the base class; each call builds a fresh service rather than reusing one.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
    }
}
