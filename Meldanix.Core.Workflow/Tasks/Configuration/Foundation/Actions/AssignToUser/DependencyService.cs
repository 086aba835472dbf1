using System.Collections.Generic;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser
{
    /// <summary>
    /// Task dependency service for the Assign to User task type
    /// </summary>
    class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public DependencyService(
            ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Retrieves the properties referenced in the specified <see cref="ITaskConfiguration" />.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// The enumerable collection of property names.
        /// </returns>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            // Get the property name if its value is configured
            string propertyName;
            // Only a non-blank property name is reported as a dependency. An absent, empty or
            // whitespace value yields an empty sequence.
            if( configuration.TryGetValue( "PropertyNameForLBAssign", out propertyName ) )
            {
                if( !string.IsNullOrWhiteSpace( propertyName ) )
                {
                    yield return propertyName;
                }
            }
        }
    }
}
