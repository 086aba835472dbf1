/*
 * Validates the auto-folder configuration by returning a freshly created result with no issues
 * added here. The result is already completed, so the cancellation token is never observed.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutoFolderDocument
{
	class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			return Task.FromResult(Create<IValidationResult>());
		}
	}
}
