/*
 * Registers the 'Signature is Valid' rule for image work items in the document category, with its
 * owner set by attribute. The constructor passes the fixed rule ID, the localized name and
 * TaskType.Rule to the base. MetaKeywords yields three keywords in a fixed order. Each
 * Get...Service override builds a new service on the shared Module, and the configuration and
 * report services also receive this instance.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid
{
    [SupportsWorkItemContentType(WorkItemType.Image)]
    [TaskTypeDocumentCategory]
    [TaskTypeOwner(TaskTypeOwner.Unity)]
    internal class Service : ServiceBase
    {
        public const string RuleTypeID = "925703E4-6B6B-4EBD-91EB-CF3D24FFF43B";
        /// <summary>
        /// Resolved once when the type is first used, so it keeps the localization active at that
        /// moment.
        /// </summary>
        public static string RuleName = Strings.GetString("STR_RC_WFRULE_SIGNATURE_IS_VALID");

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        public override long HelpTopicID => 10055;

        public override IEnumerable<string> MetaKeywords
        {
            get
            {
                yield return StandardMetaKeywords.Unity;
                yield return StandardMetaKeywords.Image;
                yield return StandardMetaKeywords.Form;
            }
        }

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
    }
}
