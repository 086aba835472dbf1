using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckContentType
{
    /// <summary>
    /// Foundation task type implementation for the Check Content Type rule.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.AnyType),
    TaskTypeSystemCategory]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The RuleTypeID
        /// </summary>
        public const string RuleTypeID = "5405C514-5DF8-49B8-B82F-B162CC332889";

        /// <summary>
        /// The rule is registered under the fixed RuleTypeID together with the localized RuleName.
        /// Changing the ID would break the link to configurations already stored under it.
        /// </summary>
        public Service(
            ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        /// <inheritdoc/>
        public override long HelpTopicID { get => 5043; }

        /// <seealso cref="ITaskType.RelatedConfigurationInfo" />
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            // The related-configuration list is limited to task configurations whose content type
            // exactly matches the types supported by this rule, as declared in the class
            // attributes.
            get => TaskTypeRelatedConfigurationInfo.Create(
                TaskTypeRelatedConfigurationInfoMode.ExactContentTypeMatch, SupportedWorkItemContentTypes);
        }

        /// <inheritdoc/>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // A new service instance is built on every call and holds only the module, so nothing
            // is shared between callers.
            return new ValidationService(this.Module);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc/>
        protected override ITaskTypeContextService GetContextService()
        {
            return new ContextService(this.Module);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service receives this task type service together with the module.
            return new ConfigurationReportService(this.Module, this);
        }

        /// <summary>
        /// Check Content Type
        /// </summary>
        public static string
            RuleName = Strings.GetString("STR_RC_WFRULE_CHECK_CONTENT_TYPE");
    }
}
