/*
 * Exposes one read, GetNoteTypes, which returns a NoteTypeList.
 */
namespace Meldanix.Core.Data {
    public interface INoteTypeDataAccess {
        NoteTypeList GetNoteTypes();
    }
}
