/*
 * Declares reads of component scripts from a data source, selected by component ID, by primary
 * component ID, or by component type.
 */
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data.Solutions
{
    internal interface IComponentScriptDataAccess
    {
        ICoreObjectList<IComponentScript> GetComponentScriptsByComponentID(string dataSourceName, long componentId);
        ICoreObjectList<IComponentScript> GetComponentScriptsByPrimaryComponentID(string dataSourceName,
            long primaryComponentId);
        ICoreObjectList<IComponentScript> GetComponentScriptsForComponentType(string dataSourceName,
            ComponentType componentType);
    }
}
