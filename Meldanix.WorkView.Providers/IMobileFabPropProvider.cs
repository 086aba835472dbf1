/*
 * Declares one data-source-scoped list of properties for a FAB ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileFabPropProvider
    {
        ICoreObjectList<IMobileFabProp> GetAllMobileFabPropForFabNonCache(string dataSourceName, long mobileFabId);
    }
}
