using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Validates the configuration of a task of one task type.
    /// </summary>
    public interface ITaskTypeValidationService
    {
        /// <summary>Validates the configuration the arguments carry.</summary>
        Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation);

        /// <summary>Gets the suspended task types the configured task may leave behind.</summary>
        Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation);
    }
}
