/*
 * Validation for the create-related-entity action: ValidateAsync builds a result through the base
 * class's Create and returns it as an already completed task, so nothing is awaited.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity
{
    internal class ValidationService : EntityValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Always returns a result with no issues.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var config = args.Configuration;
            var result = Create<IValidationResult>();
            // Task.FromResult completes at once, so the cancellation token is never observed.
            return Task.FromResult(result);
        }
    }
}
