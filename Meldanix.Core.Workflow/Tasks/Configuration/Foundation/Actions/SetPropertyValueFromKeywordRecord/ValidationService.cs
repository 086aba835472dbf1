/*
 * Validates a set-property-from-keyword-record action. It first converts the stored configuration
 * into the typed TaskConfiguration, because search criteria and keyword value settings are read
 * only from that object. The checks for property name, keyword record type and keyword type read
 * the raw keys instead. All checks run in turn and add to one result, so several issues can be
 * returned at once. Search-criteria validation is handed to TasksUtils.ValidateSearchCriteriaAsync
 * with the same result object.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Util = Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;

    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            Util.TaskConfiguration config = new Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord.TaskConfiguration();
            // This conversion must run before the search-criteria check, which reads
            // config.SearchCriteria and config.KeywordValueSettings.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            IValidationResult result = Create<IValidationResult>();            

            // This is a direct cast, so a repository of another type throws InvalidCastException
            // before any check runs.
            Repository repo = (Repository)args.Repository;

            //Property Name empty?
            if ((!args.Configuration.TryGetValue("PropertyName", out string propertyName)) || StringUtils.IsNullOrEmpty(propertyName))
                result.AddIssue(new PropertyNotConfiguredIssue("NoPropertyIssue"));

            // Keyword record type not configured?
            if (args.Configuration.TryGetValue("SearchKeyRecordID", out ItemID keyRecordID))
            {
                // A stored ID with database ID 0 and a missing key, in the else branch, raise the
                // same issue.
                if (keyRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SearchKeyRecordID"));
            }
            else
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SearchKeyRecordID"));

            //Search criterion validation
            await TasksUtils.ValidateSearchCriteriaAsync(result, repo, config.SearchCriteria, config.KeywordValueSettings);

            // Keywords not configured
            if (args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordID))
            {
                // The keyword type is compared with ItemID.None rather than by database ID, so
                // only an ID equal to ItemID.None counts as unconfigured when the key exists.
                if (keywordID == ItemID.None)
                    result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }
            else
                result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));

            return result;
        }
    }
}
