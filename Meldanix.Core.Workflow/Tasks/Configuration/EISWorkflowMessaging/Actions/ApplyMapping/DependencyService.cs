/*
 * Tells the workflow which property the apply-mapping action depends on: the error-message
 * property name stored in the task configuration, yielded as one name or none.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

internal class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module)
        : base(module)
    {
    }

    /// <summary>
    /// Yields the error-message property only when its name is not blank.
    /// </summary>
    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        // In this iterator the null check is deferred until the caller first enumerates the
        // result.
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

        if (configuration.TryGetValue(Common.ErrorMessageProperty, out string errorMessagePropHolder) 
            && !string.IsNullOrWhiteSpace(errorMessagePropHolder))
        {
            yield return errorMessagePropHolder;
        }
    }
}
