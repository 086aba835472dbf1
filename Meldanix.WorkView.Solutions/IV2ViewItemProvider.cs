/*
 * Fetches view items by data source, view or ID; stock items need only an ID.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	public interface IV2ViewItemProvider
	{
		ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName);

		ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName, long viewId);

		IV2ViewItem FromID(string dataSourceName, long id);

		IViewItem StockItemFromID(long id);
	}
}
