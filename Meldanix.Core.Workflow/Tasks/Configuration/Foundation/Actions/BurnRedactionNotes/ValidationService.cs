/*
 * Validates Burn Redaction Notes configurations and reports which suspended task types they need.
 * Validation returns a new result from the base class's Create with nothing added to it. The
 * suspended-type list depends only on the Display option. Both methods finish synchronously, wrap
 * their values in completed tasks and do not use the cancellation token.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes
{
    /// <summary>
    /// The validation service for this Burn Redaction Notes action.
    /// </summary>
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // No checks are run, so the result carries only what Create puts in it.
            var vr = Create<IValidationResult>();
            return Task.FromResult(vr);
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            List<SuspendedTaskType> res = new List<SuspendedTaskType>();
            // A missing Display key and a false value both give an empty list; only true adds the
            // Workview type.
            if (args.Configuration.TryGetValue<bool>("Display", out var displayConfig))
            {
                if (displayConfig)
                {
                    res.Add(SuspendedTaskType.Meldanix_Unity_Workview);
                }
            }
            return Task.FromResult<IEnumerable<SuspendedTaskType>>(res);
        }
    }
}
