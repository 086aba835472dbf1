/*
 * Checks that a compare-and-copy keyword record action has its three keyword record types chosen
 * and that its keyword mappings are valid. SourceKeyRecordID, DestinationKeyRecordID and
 * CopyModificationKeyRecordID each add a KeywordRecordTypeNotConfiguredIssue when absent or when
 * their DatabaseID is 0. The studio configuration is converted to a TaskConfiguration so its two
 * mapping lists can be handed to TasksUtils. Every check runs, and all issues gather in one
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    /// <summary>
    /// Validation service for CompareAndCopyKeywordRecordForThisAndRel action.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var taskConfiguration = new TaskConfiguration();
            // Only the mapping lists are taken from the converted object; the record ID checks
            // below read args.Configuration directly.
            taskConfiguration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            var result = Create<IValidationResult>();

            var sourceRecordID = default(ItemID);
            if (args.Configuration.TryGetValue("SourceKeyRecordID", out sourceRecordID))
            {
                // A stored ID with DatabaseID 0 gets the same issue as a missing key, so each key
                // adds at most one issue.
                if (sourceRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));
            }

            var destinationRecordID = default(ItemID);
            if (args.Configuration.TryGetValue("DestinationKeyRecordID", out destinationRecordID))
            {
                if (destinationRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("DestinationKeyRecordID"));
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("DestinationKeyRecordID"));
            }

            var modificationRecordID = default(ItemID);
            if (args.Configuration.TryGetValue("CopyModificationKeyRecordID", out modificationRecordID))
            {
                if (modificationRecordID.DatabaseID == 0)
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("CopyModificationKeyRecordID"));
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("CopyModificationKeyRecordID"));
            }

            // Both mapping checks run even when record IDs are missing, so one result can hold up
            // to three record issues plus any mapping issues.
            TasksUtils.ValidateKeywordMappings(result, taskConfiguration.KeywordMappings);

            TasksUtils.ValidateModificationKeywordMappings(result, taskConfiguration.ModificationKeywordMappings);

            return Task.FromResult(result);
        }
    }
}
