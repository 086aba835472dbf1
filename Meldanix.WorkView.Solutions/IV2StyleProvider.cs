using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits retrieval of Work View styles.
	/// </summary>
	public interface IV2StyleProvider
	{
		/// <summary>
		/// Returns all styles in the data source.
		/// </summary>
		ICoreObjectList<IV2Style> GetStyles(string dataSourceName);

		/// <summary>
		/// Returns the styles for one view item.
		/// </summary>
		ICoreObjectList<IV2Style> GetStyles(string dataSourceName, long viewItemId);

		/// <summary>
		/// Returns the style with the given ID.
		/// </summary>
		IV2Style FromID(string dataSourceName, long id);
	}
}
