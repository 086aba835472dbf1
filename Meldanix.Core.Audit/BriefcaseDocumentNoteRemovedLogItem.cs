using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for removing a note attached for a Document
    /// in the briefcase
    /// </summary>
    public sealed class BriefcaseDocumentNoteRemovedLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Member variables

        private readonly Note _note;

        #endregion Member variables

        #region Constructors

        /// <summary>
        ///   Constructor for the BriefcaseDocumentNoteRemovedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="document">The Document in briefcase.</param>
        /// <param name="note">Note to track.</param>
        public BriefcaseDocumentNoteRemovedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document,
            Note note)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentNoteRemoved, document)
        {
            // The note is dereferenced at save time, not here.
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
            // Note ID, note type name, document ID and document name, in that order.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_NOTE_REMOVED"), _note.ID, _note.NoteType.NameLocalized,
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
