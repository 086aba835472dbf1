/*
 * Returns document type groups, either for a data source name or for a session.
 */
namespace Meldanix.Providers
{
    public interface IDocumentTypeGroupProvider
    {
        ICoreObjectList<IDocumentTypeGroup> GetDocumentTypeGroups(string dataSourceName);

        ICoreObjectList<IDocumentTypeGroup> GetDocumentTypeGroups(ISession session);
    }
}
