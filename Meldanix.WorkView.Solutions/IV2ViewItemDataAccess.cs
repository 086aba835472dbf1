/*
 * Reads view items with their filter columns and actions, and saves view item labels.
 */
using System.Collections.Generic;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	public interface IV2ViewItemDataAccess
	{
		ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName);
		
		ICoreObjectList<IV2ViewItemFilterColumn> GetViewItemFilterColumns(string dataSourceName);
		
		/// <summary>
		/// Fully qualified to return the Meldanix.WorkView interface, not the Solutions interface
		/// of the same name.
		/// </summary>
		ICoreObjectList<Meldanix.WorkView.IV2ViewItemFilterAction> GetViewItemFilterActions(string dataSourceName);

		void SaveViewItemList(
			string dataSourceName,
			IEnumerable<IV2ViewItemLabel> list);
	}
}
