using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Providers of database context interaction for filter actions to be used by Application Studio.
	/// </summary>
	public interface IV2ViewItemFilterActionProvider
	{
		/// <summary>
		/// Returns all filter actions in the data source.
		/// </summary>
		ICoreObjectList<Meldanix.WorkView.IV2ViewItemFilterAction> GetFilterActions(string dataSourceName);
	}
}
