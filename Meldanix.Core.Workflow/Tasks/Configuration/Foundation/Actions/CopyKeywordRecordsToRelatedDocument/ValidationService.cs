/*
 * Validates a copy-keyword-records-to-related-document configuration by converting the raw
 * settings into a typed TaskConfiguration, then checking the keyword record type, the search
 * criteria and, when a specified destination record is chosen, the destination record ID and
 * keyword mappings. Issues collect in a single result returned after every check, so one failure
 * does not stop the later checks.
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
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // The typed copy supplies the search criteria, keyword value settings and mappings,
            // while the record IDs below are read from the raw settings by string key.
            TaskConfiguration config = new();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);
            IValidationResult result = Create<IValidationResult>();
            // The search-criteria helper below takes the concrete Repository type, so this cast
            // throws if args.Repository is some other implementation.
            Repository repo = (Repository)args.Repository;

            //validation for the KeyRecordType
            if (!args.Configuration.TryGetValue("KeywordRecordTypeID", out ItemID keywordRecordTypeID) || keywordRecordTypeID == ItemID.None || keywordRecordTypeID.DatabaseID == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_KEYWORD_GROUP_WAS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Critical,
                    "KeywordRecordTypeID");
            }

            await TasksUtils.ValidateSearchCriteriaAsync(result, repo, config.SearchCriteria, config.KeywordValueSettings);

            //check to see if the DestinationKeyRecordSource is the UseSpecifiedKeyRecord then the user specified KeywordRecordTypeID should be valid
            if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestinationKeyRecordSource, out long destinationKeyRecordSource) &&
                destinationKeyRecordSource == (long)DestinationKeywordRecordSource.UseSpecifiedKeyRecord)
            {

                //validation for the KeyRecordType
                if (!args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeywordRecordTypeID) || destinationKeywordRecordTypeID == ItemID.None || destinationKeywordRecordTypeID.DatabaseID == 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_KEYWORD_GROUP_WAS_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Critical,
                        "DestinationKeyRecordID");
                }

                TasksUtils.ValidateKeywordMappings(result, config.KeywordMappings);
            }

            return result;
        }
    }
}
