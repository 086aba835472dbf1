/*
 * Validates an ownership rule configuration. The queue and user checks run independently, so both
 * can add issues to the same result.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckOwnership
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult obj = Create<IValidationResult>();
			// A missing key and an explicit ItemID.None both count as no queue and add the issue
			// at its default severity. A set queue that the repository cannot resolve adds the
			// issue only as a warning.
			if (!args.Configuration.TryGetValue("QueueID", out ItemID queueID) || queueID == global::Meldanix.Common.Core.Configuration.ItemID.None)
			{
				obj.AddIssue(new QueueNotConfiguredIssue("QueueID"));
			}
			else if (await TryGetRepositoryItemAsync(args, queueID, cancellation) == null)
			{
				obj.AddIssue(new QueueNotConfiguredIssue(ValidationIssueSeverity.Warning, "QueueID"));
			}
			if (args.Configuration.TryGetValue("UserID", out ItemID userID))
			{
				// Database IDs 0 and -1 are the special any and current-user values, so only other
				// IDs are looked up, and an unresolved one is an error.
				if (userID.DatabaseID != 0 && userID.DatabaseID != -1 && await TryGetRepositoryItemAsync(args, userID, cancellation) == null)
				{
					obj.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_INVALID_USER"), ValidationIssueSeverity.Error, "AssigneeID");
				}
			}
			else
			{
				// A missing UserID produces the same invalid-user error as an unresolved one.
				obj.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_INVALID_USER"), ValidationIssueSeverity.Error, "AssigneeID");
			}
			return obj;
		}
	}
}
