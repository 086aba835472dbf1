using Meldanix.OnBaseApps.Components;
using Meldanix.Common.Core;

namespace Meldanix.OnBaseApps.Providers
{
    /// <summary>
    /// A provider for components.
    /// </summary>
    public interface IComponentProvider
    {
        /// <summary>
        /// Gets all components with the given type.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <param name="componentType">The type of components to return.</param>
        /// <returns>A list of components.</returns>
        ICoreObjectList<IComponent> GetComponentsByType(string dataSourceName, string componentType);

        /// <summary>
        /// Gets the descendents of the given component.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <param name="componentId">The ID of the component.</param>
        /// <returns>A list of components.</returns>
        ICoreObjectList<IComponent> GetComponentDescendents(string dataSourceName, long componentId);
    }
}
