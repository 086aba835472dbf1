/*
 * Validation for purge-document tasks accepts every configuration, because no check is run on
 * either of its keys.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeDocument
{
	using System.Threading;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Completes synchronously through Task.FromResult with an empty result. The arguments and
		/// the cancellation token are not consulted.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			return Task.FromResult(this.Create<IValidationResult>());
		}
	}
}
