/*
 * Validation for the object-is-new rule performs no checks. It returns a newly created result with
 * no issues, already completed through Task.FromResult, and ignores the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.ObjectIsNew
{
	internal class ValidationService
		: WVValidationServiceBase
	{

		public ValidationService(ConfigurationModule module)
			: base(module)
		{
        }

        public override Task<IValidationResult> ValidateAsync(
            ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(Create<IValidationResult>());
        }
    }
}
