/*
 * Declares reads of component styles from a data source, selected by primary component ID, by
 * component types, or by both together.
 */
using System.Collections.Generic;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data.Solutions
{
    public interface IComponentStyleDataAccess
    {
        ICoreObjectList<IComponentStyle> GetComponentStylesByPrimaryComponentID(string dataSourceName, long primaryComponentId);
        ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentID(string dataSourceName, long primaryComponentId, IEnumerable<ComponentType> componentTypes);
        ICoreObjectList<IComponentStyle> GetComponentStylesByTypeList(string dataSourceName, IEnumerable<ComponentType> componentTypes);
        /// <summary>
        /// Takes a list of primary component IDs, so styles for several components are read in one
        /// call.
        /// </summary>
        ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentIDList(string dataSourceName, IEnumerable<long> primaryComponentIdList, IEnumerable<ComponentType> componentTypes);
    }
}
