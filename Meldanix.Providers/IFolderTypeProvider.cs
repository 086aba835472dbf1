/*
 * Returns folder types, either for a data source name or for a session.
 */
namespace Meldanix.Providers
{
    public interface IFolderTypeProvider
    {
        ICoreObjectList<IFolderType> GetFolderTypes(string dataSourceName);

        ICoreObjectList<IFolderType> GetFolderTypes(ISession session);
    }
}
