/*
 * Checks a copy-keyword-record action's configuration and collects every problem into one
 * IValidationResult instead of stopping at the first. The source and destination keyword record
 * IDs are checked directly on the raw configuration. The search criteria and keyword mappings are
 * checked by TasksUtils using the typed TaskConfiguration built at the start.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var taskConfiguration = new TaskConfiguration();
            taskConfiguration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            var result = Create<IValidationResult>();

            var repo = (Repository)args.Repository;

            // A missing key and a stored ID whose DatabaseID is 0 raise the same issue, named
            // after the setting key. For example, an ID with DatabaseID 0 under SourceKeyRecordID
            // yields exactly one KeywordRecordTypeNotConfiguredIssue for SourceKeyRecordID.
            if (args.Configuration.TryGetValue("SourceKeyRecordID", out ItemID sourceKeyRecordID))
            {
                if (sourceKeyRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));
            }
            else
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));

            // Checked separately from the source, so when both are unset the result holds two
            // issues, one per key.
            if (args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeyRecordID))
            {
                if (destinationKeyRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("DestinationKeyRecordID"));
            }
            else
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("DestinationKeyRecordID"));

            // The search criteria check is awaited because it uses the repository. The keyword
            // mapping check after it does not. Both add their issues to the same result.
            await TasksUtils.ValidateSearchCriteriaAsync(result, repo, taskConfiguration.SearchCriteria, taskConfiguration.KeywordValueSettings);

            TasksUtils.ValidateKeywordMappings(result, taskConfiguration.KeywordMappings);

            return result;
        }
    }
}
