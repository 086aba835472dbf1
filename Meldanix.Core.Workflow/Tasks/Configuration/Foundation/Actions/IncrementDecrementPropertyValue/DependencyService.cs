using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementPropertyValue
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// This iterator yields SrcProperty only when it is stored and not blank. A missing, empty
        /// or whitespace-only value yields an empty sequence.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("SrcProperty", out string srcProperty) && !string.IsNullOrWhiteSpace(srcProperty))
            {
                yield return srcProperty;
            }
        }
    }
}
