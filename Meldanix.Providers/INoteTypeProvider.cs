/*
 * Returns note types, either for a data source name or for a session.
 */
namespace Meldanix.Providers
{
    public interface INoteTypeProvider
    {
        ICoreObjectList<INoteType> GetNoteTypes(string dataSourceName);

        ICoreObjectList<INoteType> GetNoteTypes(ISession session);
    }
}
