/*
 * Reads a document's notes, and applies added notes, added staple notes and removed notes in one
 * call.
 */
namespace Meldanix.Unity.Services
{
    internal interface INoteServiceAccess
    {
        NoteList ChangeNotes(long docID,
            NoteList addedNotes,
            NoteList addedStapleNotes,
            NoteList removedNotes);

        NoteList GetNotes(long docID);
    }
}
