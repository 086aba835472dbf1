/*
 * Checks an ownership action's configuration and collects every problem into one validation result
 * instead of stopping at the first. ValidateAsync checks the QueueID setting first and then the
 * GetOwnerFrom setting. The second check branches on the configured owner source and verifies the
 * setting that source needs. IDs are checked by asking the repository for the item, so a setting
 * that is present but points to an item the repository cannot find is reported as well as a
 * missing one.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.AssignOwnership;
using System.Threading;
using System.Threading.Tasks;

using Repository = Meldanix.Configuration.Repository;
using Items = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignOwnership
{
    /// <summary>
    /// The Set Ownership Validation Service.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Validates the asynchronously.
        /// </summary>
        /// <param name="args">The validation args.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The validation result.</returns>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Both helpers add issues to this one result object, so it can hold issues from the
            // queue check and the assignment check together.
            IValidationResult result = Create<IValidationResult>();

            // The two checks are independent: a failed queue check does not stop the assignment
            // check from running.
            await ValidateQueueAsync(args, result, cancellation).ConfigureAwait(false);
            await ValidateAssignmentTypeAsync(args, result, cancellation).ConfigureAwait(false);

            return result;
        }

        private static async Task ValidateQueueAsync(ValidationArgs args, IValidationResult result, CancellationToken cancellation)
        {
            // A missing QueueID is reported with the same issue type as a QueueID that does not
            // resolve below.
            if (!args.Configuration.TryGetValue("QueueID", out ItemID queueID))
            {
                result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
            }
            else if (queueID.DatabaseID > 0)
            {
                // Reached only for a positive DatabaseID. IDs with a DatabaseID of zero or less
                // pass with no lookup and no issue.
                var queue = await args.Repository.TryGetRepositoryItemAsync<Items.RepositoryItem>(queueID, cancellation).ConfigureAwait(false);

                if (queue == null)
                {
                    result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
                }
            }
        }

        private static async Task ValidateAssignmentTypeAsync(ValidationArgs args, IValidationResult result, CancellationToken cancellation)
        {
            if (!args.Configuration.TryGetValue("GetOwnerFrom", out long assignmentType))
            {
                // Without GetOwnerFrom there is no owner source to check, so only this critical
                // issue is added and none of the per-source checks run. Its message is a fixed
                // English string, not a localized one.
                result.AddIssue(
                    Repository.ValidationCategories.TaskConfigurationIssue,
                    "Action does not specify where to get User from",
                    ValidationIssueSeverity.Critical);
            }
            else
            {
                switch ((SetOwnershipTo)assignmentType)
                {
                    case SetOwnershipTo.User:
                        // The || short-circuits, so the repository is queried only when UserID is
                        // present. A missing ID and an ID that no longer resolves both produce the
                        // same critical issue.
                        if (!args.Configuration.TryGetValue("UserID", out ItemID userID) ||
                            await args.Repository.TryGetRepositoryItemAsync<Items.RepositoryItem>(userID, cancellation).ConfigureAwait(false) == null)
                        {
                            result.AddIssue(
                                Repository.ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString("STR_RC_WF_INVALID_USER"),
                                ValidationIssueSeverity.Critical,
                                "AssigneeID");
                        }
                        break;
                    case SetOwnershipTo.PropertyName:
                        // A property name that is missing, empty or only whitespace is rejected.
                        // DependencyService.GetPropertyNames applies the same test before
                        // reporting the name as a dependency.
                        if (!(args.Configuration.TryGetValue("PropertyName", out string propertyName) && !string.IsNullOrWhiteSpace(propertyName)))
                        {
                            result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
                        }
                        break;
                    case SetOwnershipTo.KeywordType:
                        if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID))
                        {
                            if (await args.Repository.TryGetRepositoryItemAsync<Items.RepositoryItem>(keywordTypeID, cancellation).ConfigureAwait(false) == null)
                            {
                                result.AddIssue(new KeywordTypeNotConfiguredIssue("KeyTypeIDForLBAssign"));
                            }
                        }
                        else if (await args.Repository.TryGetRepositoryItemAsync<Items.RepositoryItem>(keywordTypeID, cancellation).ConfigureAwait(false) == null)
                        {
                            // A keyword type ID that is present but no longer resolves is reported
                            // with warning severity only.
                            result.AddIssue(new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Warning, "KeyTypeIDForLBAssign"));
                        }
                        break;
                    case SetOwnershipTo.OtherQueue:
                        // Follows the same pattern as ValidateQueueAsync, applied to the
                        // OtherQueueID setting and reported under that name, including the skip
                        // for a DatabaseID of zero or less.
                        if (!args.Configuration.TryGetValue("OtherQueueID", out ItemID otherQueueID))
                        {
                            result.AddIssue(new QueueNotConfiguredIssue("OtherQueueID"));
                        }
                        else if (otherQueueID.DatabaseID > 0)
                        {
                            var otherQueue = await args.Repository.TryGetRepositoryItemAsync<Items.RepositoryItem>(otherQueueID, cancellation).ConfigureAwait(false);

                            if (otherQueue == null)
                            {
                                result.AddIssue(new QueueNotConfiguredIssue("OtherQueueID"));
                            }
                        }
                        break;
                    // CurrentUser needs no further setting, so it adds no issue here, and neither
                    // does any value outside the enum.
                    default:
                        break;
                }
            }
        }
    }
}
