/*
 * Validates the rebalance-item QueueID setting in three steps: the key must exist, a non-sentinel
 * ID must resolve to a repository item, and that queue should be load balanced. A missing key or
 * an unresolved item yields a QueueNotConfiguredIssue. An unbalanced queue yields only a warning.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceItem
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
		/// Returns early when the key is missing, since there is no ID to look up. An ID equal to
		/// CurrentQueueID skips the lookup entirely and passes with no issues.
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
				// The lookup receives the cancellation token, and ConfigureAwait(false) lets the
				// rest of the method continue without resuming on the caller's context. The item
				// is cast to WFQueue further down, so the configured ID is expected to name a
				// queue.
				IRepositoryItem item = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(repositoryItemId, cancellation).ConfigureAwait(false);
				if (item == null)
				{
					result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
				}
				else
				{
					// Reported as a Warning rather than an Error: a queue whose LoadBalanceType is
					// None is still accepted, only flagged on the QueueID key.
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
