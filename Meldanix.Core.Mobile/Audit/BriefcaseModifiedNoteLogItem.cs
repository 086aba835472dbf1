/*
 * Audit record for a note modified in a briefcase document. The localized message receives four
 * values in order: the note ID, the note type's localized name, the document ID and the document's
 * localized name.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    internal class BriefcaseModifiedNoteLogItem : BriefcaseDocumentLogItem
    {
        private readonly Note _note;
        public BriefcaseModifiedNoteLogItem(Session session, Note note, Document document) : base(session, BriefcaseTransactionLogEvent.BriefcaseModifiedNote, document)
        {
            this._note = note;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_MODIFIEDNOTE"), new object[] {this._note.ID, this._note.NoteType.NameLocalized, Document.ID, this.Document.NameLocalized});
        }
    }
}
