/*
 * Registers the document-was-signed-by-user rule with a rule type id, a localized name, a help
 * topic, support for documents only and ownership by digital signatures. Each Get*Service override
 * builds a new validation, configuration, license, dependency or report service on the shared
 * Module. It passes this service along where the helper needs its task type.
 */
using System;
using System.Text;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.DigitalSignatures)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the rule type enum and passed to the base constructor.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.DocumentWasSignedByUserRule);

        public override long HelpTopicID
        {
            get
            {
                // Fixed help topic id, the same for every instance.
                return 5026;
            }
        }

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_SIGNED_BY_USER"), TaskType.Rule)
        {
        }

        protected override ITaskTypeValidationService GetValidationService()
        { return new ValidationService(Module); }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        { return new ConfigurationService(Module, this); }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        { return new LicenseService(Module); }

        /// <summary>
        /// The dependency service lets the rule report the user property it reads.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
