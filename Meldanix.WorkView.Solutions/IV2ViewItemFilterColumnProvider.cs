using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Providers of database context interaction for filter columns to be used by Application Studio.
	/// </summary>
	public interface IV2ViewItemFilterColumnProvider
	{
		/// <summary>
		/// Returns all filter columns in the data source.
		/// </summary>
		ICoreObjectList<IV2ViewItemFilterColumn> GetFilterColumns(string dataSourceName);
	}
}
