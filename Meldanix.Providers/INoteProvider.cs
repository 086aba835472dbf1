/*
 * Returns the notes of a document, given a bool secure flag.
 */
namespace Meldanix.Providers
{
    public interface INoteProvider
    {
        ICoreObjectList<INote> GetNotes(IDocument document, bool secure);
    }
}
