/*
 * Validation for the 'Display Form for Input' action. It reports the same suspended task type the
 * Service attribute declares and adds no configuration issues. Both answers are computed
 * synchronously and wrapped in completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // A new single-item array on each call, so callers cannot change a shared list.
            return Task.FromResult(new[] { SuspendedTaskType.AutoCreateDocumentWithRelationship }.AsEnumerable());
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // The action's only settings are three flags, and every combination is accepted, so
            // the result is returned with no issues added.
            return Task.FromResult(Create<IValidationResult>());
        }
    }
}
