/*
 * Defines the keyword record exists rule type and its validation service. The Service class
 * registers the rule for documents and folders under a fixed string ID. Besides configuration,
 * validation and report services, it also supplies dependency and import/export services. The
 * ValidationService converts the raw configuration into a typed TaskConfiguration. It checks that
 * a keyword record type is selected and then hands the search criteria and keyword value settings
 * to a shared validator. Both steps add their findings to the same result.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordRecordExists
{
    /// <summary>
    /// The rule is listed in the keyword category and supports only document and folder work items.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeOwner(TaskTypeOwner.StudioForWeb)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Unlike the other rule services, the ID is a fixed string constant rather than a Guid
        /// derived from a RuleType value.
        /// </summary>
        public const string RuleTypeID = "8E248BC8-F5F2-4187-BEFB-CE065A35D8CA";

        public Service(ConfigurationModule module)
            : base(module,
                RuleTypeID,
                Localization.Strings.GetString("STR_WF_RULE_KEY_RECORD_EXISTS"),
                TaskType.Rule)
        {
        }

        public override long HelpTopicID
        {
            get { return 5050; }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.RuleDependentOnParent, SupportedWorkItemContentTypes);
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

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Unlike the other rules shown, this rule also supplies a dependency service, built
            // around the module.
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportService GetImportExportService()
        {
            // Also supplies an import/export service, built around the module.
            return new ImportExportService(Module);
        }
    }

    /// <summary>
    /// Validation for the keyword record exists rule, declared in the same file as its Service.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async System.Threading.Tasks.Task<Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            var taskConfig = new TaskConfiguration();
            // The typed configuration supplies the key name used below and the search settings for
            // the shared validator.
            taskConfig.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            var result = Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();
            // This is a direct cast, so a repository of any other type throws
            // InvalidCastException.
            var configRepo = (Meldanix.Configuration.Repository.Repository) args.Repository;

            // The key is taken from the property name via nameof, giving "SearchKeyRecordID", so
            // the raw configuration key must match it.
            if (args.Configuration.TryGetValue(nameof(taskConfig.SearchKeyRecordID), out Meldanix.Common.Core.Configuration.ItemID id))
            {
                // A stored ID whose DatabaseID is zero is treated the same as a missing key.
                if (id.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue(nameof(taskConfig.SearchKeyRecordID)));
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue(nameof(taskConfig.SearchKeyRecordID)));
            }

            // The search criteria are validated even when a keyword record type issue was already
            // added, so both kinds of issue can appear together.
            await TasksUtils.ValidateSearchCriteriaAsync(result, configRepo, taskConfig.SearchCriteria, taskConfig.KeywordValueSettings);

            return result;
        }
    }
}
