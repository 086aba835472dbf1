/*
 * Base for dependency services of entity tasks, giving subclasses a helper that reads one property
 * name from the task configuration.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity
{
    abstract class EntityDependencyServiceBase : DependencyServiceBase
    {
        protected EntityDependencyServiceBase( ConfigurationModule module )
            : base( module )
        { }

        protected IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration, string propertyNameKey )
        {
            // Yields at most one name; a missing, empty or whitespace value yields an empty
            // sequence rather than a blank entry.
            if ( configuration.TryGetValue( propertyNameKey, out string propertyName ) && string.IsNullOrWhiteSpace( propertyName ) == false )
            {
                yield return propertyName;
            }
        }
    }
}
