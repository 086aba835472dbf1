/*
 * Declares one data-source-scoped list of FABs for a mobile component ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileFabProvider
    {
        ICoreObjectList<IMobileFab> GetMobileFabForMobileComponentNonCache(string dataSourceName, long mobileComponentId);
    }
}
