/*
 * Registers the signature-is-valid-on-document rule with its rule type id, localized name, help
 * topic, support for documents only and ownership by digital signatures. It overrides only the
 * configuration and license service factories, each returning a new instance built on Module. All
 * other services are left to ServiceBase.
 */
using System;
using System.Text;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.SignatureIsValidOnDocument
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.DigitalSignatures)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the rule type enum and passed to the base constructor.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.SignatureIsValidOnDocumentRule);

        public override long HelpTopicID
        {
            get
            {
                return 5040;
            }
        }

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_SIGNATURE_IS_VALID_ON_DOCUMENT"), TaskType.Rule)
        {
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        { return new ConfigurationService(Module, this); }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        { return new LicenseService(Module); }
    }
}
