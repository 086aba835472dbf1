/*
 * Internal data access for IV3Component rows, filtered by component type, primary component ID, or
 * lists of either. It also generates keys and writes rmcomponentprop records.
 */
using System.Collections.Generic;

using Meldanix.WorkView.Internal;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.WorkView.Solutions
{
    internal interface IComponentDataAccess
    {
        ICoreObjectList<IV3Component> LoadActiveComponentsByType(string dataSourceName, ComponentType componentType);
        /// <summary>
        /// includeStyles defaults to true on every query here except LoadActiveComponentsByType,
        /// which has no such parameter.
        /// </summary>
        ICoreObjectList<IV3Component> GetAllActiveComponentsForPrimaryComponentID(string dataSourceName, long primaryComponentId,
            bool includeStyles = true);

        ICoreObjectList<IV3Component> GetActiveComponentsByTypeForPrimaryComponentID(string dataSourceName,
            long primaryComponentId, IEnumerable<ComponentType> componentTypes, bool includeStyles = true);

        ICoreObjectList<IV3Component> GetActiveComponentsByTypeList(string dataSourceName, IEnumerable<ComponentType> componentTypes,
            bool includeStyles = true);

        ICoreObjectList<IV3Component> GetActiveComponentsByTypeForPrimaryComponentIDList(string dataSourceName,
            IEnumerable<long> primaryComponentIdList, IEnumerable<ComponentType> componentTypes, bool includeStyles = true);

        /// <summary>
        /// Takes a count of keys yet returns a single long.
        /// </summary>
        long GenerateKeysForWorkViewTable(string dataSourceName, string tableName, int count);

        void Insert(string dataSourceName, rmcomponentprop prop);
        void Update(string dataSourceName, rmcomponentprop prop);
        /// <summary>
        /// Deletes by ID alone, whereas Insert and Update take the full rmcomponentprop.
        /// </summary>
        void DeleteProperty(string dataSourceName, long id);
    }
}
