/*
 * Loads all legacy screens or legacy views for a data source.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	public interface ILegacyViewDataAccess
	{
		ICoreObjectList<ILegacyScreen> GetLegacyScreens(string dataSourceName);

		ICoreObjectList<ILegacyView> GetLegacyViews(string dataSourceName);

	}
}
