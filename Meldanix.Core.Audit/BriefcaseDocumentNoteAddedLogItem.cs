using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for adding a note attached for a Document
    /// in the briefcase
    /// </summary>
    public sealed class BriefcaseDocumentNoteAddedLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Member variables

        private readonly Note _note;

        #endregion Member variables

        #region Constructors

        /// <summary>
        ///   Constructor for the BriefcaseDocumentNoteAttachedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="document">The Document in briefcase.</param>
        /// <param name="note">Note to track.</param>
        public BriefcaseDocumentNoteAddedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document,
            Note note)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentNoteAdded, document)
        {
            // The note is read only when the message is formatted, so it and its NoteType must be
            // non-null by then.
            _note = note;
        }
        #endregion Constructors

        #region Methods
        
        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // Arguments in order: note ID, note type name, document ID and document name; the
            // localized string must use these positions.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_NOTE_ADDED"), _note.ID, _note.NoteType.NameLocalized,
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
