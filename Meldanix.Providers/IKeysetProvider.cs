/*
 * Returns a data source's keysets, either all of them or one by ID.
 */
namespace Meldanix.Providers
{
    public interface IKeysetProvider
    {
        ICoreObjectList<IKeyset> GetKeysets(string dataSourceName);

        IKeyset GetKeyset(string dataSourceName, long id);
    }
}
