using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AuditSample
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(
            ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc/>
        public override Task<IValidationResult> ValidateAsync(
            ValidationArgs args, CancellationToken cancellation)
        {
            var validationResult = this.Create<IValidationResult>();

            // Every configuration passes, because no setting is checked.
            return Task.FromResult(validationResult);
        }
    }
}
