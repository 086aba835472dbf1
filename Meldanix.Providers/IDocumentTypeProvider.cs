/*
 * Returns document types, either for a data source name or for a session.
 */
namespace Meldanix.Providers
{
    public interface IDocumentTypeProvider
    {
        ICoreObjectList<IDocumentType> GetDocumentTypes(string dataSourceName);

        ICoreObjectList<IDocumentType> GetDocumentTypes(ISession session);
    }
}
