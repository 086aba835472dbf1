/*
 * Looks up component scripts in a data source by component ID, by primary component ID, or by
 * component type.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	public interface IComponentScriptProvider
	{
		ICoreObjectList<IComponentScript> GetComponentScriptsByComponentID(string dataSourceName, long componentId);

		ICoreObjectList<IComponentScript> GetComponentScriptsByPrimaryComponentID(string dataSourceName, long primaryComponentId);

		ICoreObjectList<IComponentScript> GetComponentScriptsForComponentType(string dataSourceName, ComponentType componentType);
		
	}
}
