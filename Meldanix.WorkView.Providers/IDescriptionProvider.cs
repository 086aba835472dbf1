/*
 * Declares a single data-source-scoped description lookup by ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDescriptionProvider : IProviderBase
    {
        IDescription FromIDNonCache(string dataSourceName, long id);
    }
}
