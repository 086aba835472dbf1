/*
 * Logs a briefcase audit event for a deleted note, keeping the note so the localized message can
 * show its ID and type name beside the document's ID and name.
 */
using Meldanix.Localization;

namespace Meldanix.Core.Mobile.Audit
{
	class BriefcaseDeletedNoteLogItem : BriefcaseDocumentLogItem
	{
		private readonly Note _note;

		public BriefcaseDeletedNoteLogItem( Session session, Note note, Document document )
				: base( session, BriefcaseTransactionLogEvent.BriefcaseDeletedNote, document )
		{
			_note = note;
		}

		protected override string FormatMessage()
		{
			return string.Format(Strings.GetString("STR_RC_BRIEFCASE_DELETEDNOTE"), _note.ID, _note.NoteType.NameLocalized, Document.ID, Document.NameLocalized);
		}
	}
}
