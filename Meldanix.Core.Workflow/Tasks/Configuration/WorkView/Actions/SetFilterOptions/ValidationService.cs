/*
 * Validation runs synchronously: the base class's application-and-class check is applied to a new
 * result, which is returned in an already completed task without observing the cancellation token.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    internal class ValidationService 
        : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) 
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            result = ValidateForApplicationClass(result, args, false);

            return Task.FromResult(result);
        }
    }
}
