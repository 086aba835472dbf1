/*
 * Validates push-document-into-cache tasks. The item referenced by CacheID must exist in the
 * repository, or an error is raised against that key.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PushDocumentIntoCache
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
		/// Follows the same rule as the purge-cache validation. The result is empty when the cache
		/// exists; otherwise it holds a single Error issue keyed to CacheID. The cancellation token
		/// reaches the existence check.
		/// </summary>
		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = this.Create<IValidationResult>();
			if (!await this.DoesRepositoryItemExistAsync(args, "CacheID", cancellation))
			{
				result.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_CACHE_WAS_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error,
					"CacheID");
			}

			return result;
		}
	}
}
