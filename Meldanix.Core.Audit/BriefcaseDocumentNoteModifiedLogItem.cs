using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for modifying a note attached for a Document
    /// in the briefcase
    /// </summary>
    public sealed class BriefcaseDocumentNoteModifiedLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Member variables

        private readonly Note _note;

        #endregion Member variables

        #region Constructors

        /// <summary>
        ///   Constructor for the BriefcaseDocumentNoteModifiedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="document">The Document in briefcase.</param>
        /// <param name="note">Note to track.</param>
        public BriefcaseDocumentNoteModifiedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document,
            Note note)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentNoteModified, document)
        {
            // The note must be non-null when the message is formatted, which happens during save.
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
            // Argument order is note ID, note type name, document ID and document name, as in the
            // added and removed entries.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_NOTE_MODIFIED"), _note.ID, _note.NoteType.NameLocalized,
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
