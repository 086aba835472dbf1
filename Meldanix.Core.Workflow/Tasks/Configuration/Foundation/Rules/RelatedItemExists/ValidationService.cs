/*
 * Validates the related-item-exists rule and reports which suspended task types it can produce.
 * Both methods finish synchronously, return completed tasks and ignore the cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists;

class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module) : base(module) { }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        var result = Create<IValidationResult>();

        // A property name is required only when the "Flags" value has UsesPropertyDatabase set.
        // This is the same condition the dependency service uses before it reports a name.
        if (IsFlagSet(args.Configuration, DatabaseFlags.RuleTableFlags.UsesPropertyDatabase, "Flags"))
        {
            // A missing key, null, empty or whitespace name each add one
            // PropertyNotConfiguredIssue keyed to "PropertyName".
            if (!args.Configuration.TryGetValue<string>("PropertyName", out var propertyName) ||
                string.IsNullOrWhiteSpace(propertyName))
            {
                result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
            }
        }

        return Task.FromResult(result);
    }

    /// <summary>
    /// Returns either an empty list or a list holding only ElectronicDocument.
    /// </summary>
    public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
    {
        List<SuspendedTaskType>? suspendedTaskTypes = new();
        // ElectronicDocument is added only when the key exists and is true. A missing key and
        // false both give an empty list.
        if (args.Configuration.TryGetValue<bool>("AllowUserChooseItemsForTaskExec", out var allowUserSelect))
        {
            if (allowUserSelect)
            {
                suspendedTaskTypes.Add(SuspendedTaskType.ElectronicDocument);
            }
        }

        return Task.FromResult<IEnumerable<SuspendedTaskType>>(suspendedTaskTypes);
    }

}
