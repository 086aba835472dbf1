using Meldanix.OnBaseApps.Components;
using Meldanix.Common.Core;

namespace Meldanix.OnBaseApps.DataAccess
{
    /// <summary>
    /// A data access object for querying custom objects assigned as components.
    /// </summary>
    public interface IComponentDataAccess
    {
        /// <summary>
        /// Gets all components with the given type.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <param name="componentType">The type of components to return.</param>
        /// <returns>A list of components.</returns>
        ICoreObjectList<IComponent> GetComponentsByType(string dataSourceName, string componentType);

        /// <summary>
        /// Gets all components on the given component and its descendents, grouped by ID level.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <param name="primaryComponentId">The ID of the parent component.</param>
        /// <returns>A list of components containing the children components.</returns>
        ICoreObjectList<IComponent> GetAllComponentsForPrimaryComponentID(string dataSourceName, long primaryComponentId);
    }
}
