/*
 * Validates delete-document configurations by returning a fresh result with no issues added, so
 * every configuration of this action passes. The result is wrapped in a completed task because
 * nothing is awaited.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteDocument
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule? module) 
			: base(module)
		{ }

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			return Task.FromResult(result);
		}

	}
}
