/*
 * Validates a modify-object-class action by handing the whole check to the base
 * application-and-class validation and wrapping the result in a completed task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {
    class ValidationService : WVValidationServiceBase {

		public ValidationService(ConfigurationModule module) : base(module) {}

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
			// Our base class handles all of our validation.
            IValidationResult result = Create<IValidationResult>();
            // Nothing is awaited, so the check runs synchronously on the caller's thread.
            return System.Threading.Tasks.Task.FromResult(ValidateForApplicationClass(result, args, false));
        }
    }
}
