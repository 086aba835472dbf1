using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignOwnership
{
    /// <summary>
    /// The Set Ownership Dependency Service.
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyService" /> class.
        /// </summary>
        /// <param name="module">The Module.</param>
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Gets the property names.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The colletion of property names.</returns>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Only a present, non-blank property name counts as a dependency. Otherwise nothing is
            // yielded, so callers get an empty sequence.
            if (configuration.TryGetValue("PropertyName", out string propertyName) && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
