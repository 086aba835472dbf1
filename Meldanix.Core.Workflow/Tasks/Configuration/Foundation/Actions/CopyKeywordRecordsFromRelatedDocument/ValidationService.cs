/*
 * Validates the copy-from-related action's configuration and collects every problem in one
 * IValidationResult instead of stopping at the first. Group IDs and the destination choice are
 * read from args.Configuration through TaskConfigurationConstants keys, while the search criteria
 * and keyword mappings come from a deserialized TaskConfiguration. Search criteria checks are
 * awaited against the repository; mapping checks run synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Same rules as the to-related validator: a source group is always required, and
        /// destination checks run only for UseSpecifiedKeyRecord.
        /// </summary>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            TaskConfiguration config = new ();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);
            IValidationResult result = Create<IValidationResult>();
            // The cast requires args.Repository to be a Repository; any other type throws
            // InvalidCastException.
            Repository repo = (Repository)args.Repository;

            //KeyRecordType
            if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID, out ItemID keywordRecordTypeID) || keywordRecordTypeID == ItemID.None || keywordRecordTypeID.DatabaseID == 0)
            {
                // Three cases count as unset: a missing key, ItemID.None, or an ID whose
                // DatabaseID is 0. An ID that differs from None but carries database 0 still
                // raises this Critical issue.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_KEYWORD_GROUP_WAS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Critical,
                    TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID);
            }

            // Runs even when the source group check failed, so both kinds of issue can be reported
            // in one pass.
            await TasksUtils.ValidateSearchCriteriaAsync(result, repo, config.SearchCriteria, config.KeywordValueSettings);

            // An absent destination-source key skips both the destination group and mapping
            // checks.
            if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestinationKeyRecordSource, out long destinationKeyRecordSource) &&
                destinationKeyRecordSource == (long)DestinationKeywordRecordSource.UseSpecifiedKeyRecord)
            {
                if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestinationKeyRecordID, out ItemID destinationKeyRecordID) || destinationKeyRecordID == ItemID.None || destinationKeyRecordID.DatabaseID == 0)
                {
                    // Uses the same message as the source group issue; the key name passed as the
                    // last argument tells the two apart.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_KEYWORD_GROUP_WAS_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Critical,
                        TaskConfiguration.TaskConfigurationConstants.DestinationKeyRecordID);
                }

                // Mappings are checked even when the destination group issue was just added.
                TasksUtils.ValidateKeywordMappings(result, config.KeywordMappings);
            }

            return result;
        }
    }
}
