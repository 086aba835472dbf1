/*
 * Serves component-script lookups by passing each request, with its data source name and key,
 * straight to the injected data access object and returning its list unchanged, with no caching or
 * filtering here.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data.Solutions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core
{
    internal class ComponentScriptProvider : IComponentScriptProvider
    {
        private readonly IComponentScriptDataAccess _componentScriptDataAccess;

        public ComponentScriptProvider(IComponentScriptDataAccess componentScriptDataAccess)
        {
            // The dependency is checked once at construction, so the lookup methods below use the
            // field without testing it.
            Guard.VerifyArgumentNotNull(componentScriptDataAccess);
            _componentScriptDataAccess = componentScriptDataAccess;
        }

        /// <inheritdoc/>
        public ICoreObjectList<IComponentScript> GetComponentScriptsByComponentID(string dataSourceName, long componentId)
        {
            return _componentScriptDataAccess.GetComponentScriptsByComponentID(dataSourceName, componentId);
        }

        public ICoreObjectList<IComponentScript> GetComponentScriptsByPrimaryComponentID(string dataSourceName, long primaryComponentId)
        {
            // Same forwarding as the by-component lookup, keyed on the primary component ID
            // instead.
            return _componentScriptDataAccess.GetComponentScriptsByPrimaryComponentID(dataSourceName, primaryComponentId);
        }

        public ICoreObjectList<IComponentScript> GetComponentScriptsForComponentType(string dataSourceName, ComponentType componentType)
        {
            // Results cover a whole component type rather than one component.
            return _componentScriptDataAccess.GetComponentScriptsForComponentType(dataSourceName, componentType);
        }
    }
}
