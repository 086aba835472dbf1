/*
 * Validates a purge-cache task by checking that the repository item referenced by the CacheID
 * configuration key exists. If it does not, an error-severity issue tied to that key is raised.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeCache
{
	using System.Threading;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository;
	using Meldanix.Localization;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Returns an empty result when the cache exists, and otherwise a single Error issue. The
		/// issue carries CacheID as its property key, so it is tied to that setting. The
		/// cancellation token is passed on to the existence lookup.
		/// </summary>
		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult validationResult = this.Create<IValidationResult>();
			if (!await this.DoesRepositoryItemExistAsync(args, "CacheID", cancellation))
			{
				validationResult.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_CACHE_WAS_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error,
					"CacheID");
			}

			return validationResult;
		}
	}
}
