/*
 * Audit record for a note newly created in a briefcase document, logged under BriefcaseNewNote.
 * Its sync-up resource string is filled with the note ID, note type name, document ID and document
 * name.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    internal class BriefcaseNewNoteLogItem : BriefcaseDocumentLogItem
    {
        private readonly Note _note;
        public BriefcaseNewNoteLogItem(Session session, Note note, Document document) : base(session, BriefcaseTransactionLogEvent.BriefcaseNewNote, document)
        {
            this._note = note;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_SYNCUPNEWNOTE"), new object[] {this._note.ID, this._note.NoteType.NameLocalized, Document.ID, this.Document.NameLocalized});

        }
    }
}
