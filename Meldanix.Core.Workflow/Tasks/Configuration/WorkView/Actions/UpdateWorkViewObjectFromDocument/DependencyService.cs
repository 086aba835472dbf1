/*
 * Reports the property names this task depends on. ObjectIDPropertyName is yielded when its key is
 * present and holds non-blank text, whatever SaveObjectIDToProperty holds, and nothing is yielded
 * otherwise.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using System.Collections.Generic;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Workflow.Tasks;

    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName) && !string.IsNullOrWhiteSpace(objectIDPropertyName))
            {
                yield return objectIDPropertyName;
            }
        }
    }
}
