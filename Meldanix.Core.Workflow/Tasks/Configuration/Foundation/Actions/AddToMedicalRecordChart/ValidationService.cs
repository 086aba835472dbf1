using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// The Add To Medical Record Chart Validation Service.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Validates the asynchronously.
        /// </summary>
        /// <param name="args">The validation args.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The validation result.</returns>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // With no settings there is nothing to validate, so the result always has no issues.
            // It completes synchronously via Task.FromResult.
            return Task.FromResult(Create<IValidationResult>());
        }
    }
}
