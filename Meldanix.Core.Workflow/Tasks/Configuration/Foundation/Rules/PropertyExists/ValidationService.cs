/*
 * Checks only the PropertyName setting of a property exists rule and returns the result as a
 * completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PropertyExists;

class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module) : base(module) { }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        var result = Create<IValidationResult>();

        // A missing or blank property name is always an issue, since this rule cannot run without
        // one.
        if (!args.Configuration.TryGetValue("PropertyName", out string? propertyName) ||
            string.IsNullOrWhiteSpace(propertyName))
        {
            // The issue carries the PropertyName key, so the problem is tied to that setting.
            result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
        }

        return Task.FromResult(result);
    }
}
