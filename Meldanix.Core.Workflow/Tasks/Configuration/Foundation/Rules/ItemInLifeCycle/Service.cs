/*
 * Defines the lifecycle rule task type: its rule type ID, localized name, help topic and
 * related-configuration mode. The protected factory overrides give the base class the
 * lifecycle-specific validation, configuration and report services. Each factory builds a new
 * instance around the shared module. The configuration and report services also receive this
 * service as their ITaskTypeService.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInLifeCycle
{
    /// <summary>
    /// Configuration for a rule the checks if a document is in a lifecycle
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.StudioForWeb)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// GUID for the aa_rul_doc_in_lc task definition
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.RULE_DOC_IN_LC);

        /// <summary>
        /// Hands the derived rule type ID, the localized display name and TaskType.Rule to the base
        /// class.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module,
                RuleTypeID,
                Localization.Strings.GetString("STR_RC_WFRULE_DOC_IN_LC"),
                TaskType.Rule)
        {
        }

        public override long HelpTopicID
        {
            get { return 5022; }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // Marks the rule as dependent on its parent for related configuration, limited to
                // this type's supported work item content types.
                return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.RuleDependentOnParent, SupportedWorkItemContentTypes);
            }
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Builds a new validation service on each call; it needs only the module.
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Returns a single related task type, the ID derived from RuleType.RULE_USER_HAS_SEC.
            return WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.RULE_USER_HAS_SEC).AsEnumerable();
        }
    }
}
