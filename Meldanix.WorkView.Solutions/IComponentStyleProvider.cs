/*
 * Retrieves inline component styles from a data source, scoped by a primary component ID, by
 * component types, or by both.
 */
using System.Collections.Generic;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits retrieval of Component styles.
	/// </summary>
	public interface IComponentStyleProvider
	{
		ICoreObjectList<IComponentStyle> GetComponentStylesByPrimaryComponentID(string dataSourceName, long primaryComponentId);

		ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentID(
			string dataSourceName,
			long primaryComponentId,
			IEnumerable<ComponentType> componentTypes);

		ICoreObjectList<IComponentStyle> GetComponentStylesByTypeList(
			string dataSourceName,
			IEnumerable<ComponentType> componentTypes);

		/// <summary>
		/// This variant takes many primary component IDs at once, combined with the same component
		/// type filter.
		/// </summary>
		ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentIDList(
			string dataSourceName,
			IEnumerable<long> primaryComponentIdList,
			IEnumerable<ComponentType> componentTypes);
	}
}
