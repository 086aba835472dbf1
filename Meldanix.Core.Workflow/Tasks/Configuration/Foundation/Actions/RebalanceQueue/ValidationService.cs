/*
 * Validates the rebalance-queue QueueID setting. A missing key or an ID that does not resolve to a
 * repository item gives a QueueNotConfiguredIssue. A resolved queue without load balancing gives a
 * warning, and the CurrentQueueID sentinel passes unchecked.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceQueue
{
	using System.Threading;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Repository.Items;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository;
	using Meldanix.Configuration.Repository.Items;
	using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
	using Meldanix.Localization;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Returns early on a missing key, since nothing can be looked up. Only IDs other than
		/// Service.CurrentQueueID reach the repository, so the default configuration validates with
		/// no issues.
		/// </summary>
		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = this.Create<IValidationResult>();
			if (!args.Configuration.TryGetValue("QueueID", out ItemID repositoryItemId))
			{
				result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
				return result;
			}

			if (repositoryItemId != Service.CurrentQueueID)
			{
				// The lookup honours the cancellation token, and ConfigureAwait(false) continues
				// without resuming on the caller's context. The found item is later cast to
				// WFQueue, so the configured ID is expected to refer to a queue.
				IRepositoryItem item = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(repositoryItemId, cancellation).ConfigureAwait(false);
				if (item == null)
				{
					result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
				}
				else
				{
					// The severity is Warning, so a queue whose LoadBalanceType is None still
					// validates, with the message attached to the QueueID key.
					if (((WFQueue)item).LoadBalanceType == LoadBalanceType.None)
					{
						result.AddIssue(
							ValidationCategories.TaskConfigurationIssue,
							Strings.GetString("STR_RC_QUEUE_IS_NOT_LOAD_BALANCED"),
							ValidationIssueSeverity.Warning,
							"QueueID");
					}
				}
			}

			return result;
		}
	}
}
