/*
 * Validation for the related-item-does-not-exist rule that checks nothing: it returns a freshly
 * created result with no issues as an already completed task, and ignores the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemDoesNotExist;

class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module) : base(module) { }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        var result = Create<IValidationResult>();
        return Task.FromResult(result);
    }
}
