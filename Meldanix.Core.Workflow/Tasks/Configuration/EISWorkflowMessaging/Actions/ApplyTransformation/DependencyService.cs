/*
 * Reports the property named in the transformation name holder as the action's only dependency. A
 * missing, empty or whitespace name yields no names at all; ValidationService flags that same
 * case.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;

using System.Collections.Generic;

using Meldanix.Workflow.Tasks;

using Meldanix.Common.Core.Workflow.Tasks;


#pragma warning disable SA1601 // Partial elements should be documented
internal class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module)
        : base(module)
    {
    }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        if (configuration.TryGetValue("eismsgtransformname_holder", out string transformNameProp)
            && !string.IsNullOrWhiteSpace(transformNameProp))
        {
            yield return transformNameProp;
        }
    }
}
