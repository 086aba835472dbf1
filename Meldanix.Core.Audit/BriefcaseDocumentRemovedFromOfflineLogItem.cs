using System;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Audit 
{
    /// <summary>
    /// Audit Transaction for removing a document from briefcase.
    /// </summary>
    public sealed class BriefcaseDocumentRemovedFromOfflineLogItem :
        StandardBriefcaseLogItem
    {
        #region Member variables

        /// <summary>
        /// The values are copied at construction, so the entry can still be saved after the
        /// document row is gone.
        /// </summary>
        private readonly long _documentId;
        private readonly string _documentName;
        private readonly long _documentLatestAllowedRevisionId;
        #endregion Member variables

        #region Constructors
        /// <summary>
        /// The Constructor for the BriefcaseDocumentRemovedFromOfflineLogItem class.
        /// </summary>
        /// <param name="session">Session object for session id.</param>
        /// <param name="fapp">The FieldApplication for FA Info.</param>
        /// <param name="document">The document object reference.</param>
        /// <remarks>Using this constructor it is assumed that the document
        /// exists in the system.</remarks>
        public BriefcaseDocumentRemovedFromOfflineLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session,
                    fapp,
                    TransactionLogEvent.BriefcaseDocumentRemovedFromOffline)
        {
            _documentId = document.ID;
            _documentName = document.Name;
            // Captured now because the revision may not be available after removal.
            _documentLatestAllowedRevisionId = document.LatestRevisionID;
        }

        /// <summary>
        /// The Constructor for the BriefcaseDocumentRemovedFromOfflineLogItem class where
        /// the document may not exists in the document table.
        /// </summary>
        /// <param name="session">Session object for session id.</param>
        /// <param name="afapp">The FieldApplication for FA Info.</param>
        /// <param name="documentId">The key of the document; it doesn't actually 
        /// reference a document.</param>
        public BriefcaseDocumentRemovedFromOfflineLogItem(Session session,
            AuditBriefcaseFieldApplication afapp,
            long documentId)
            : base(session, afapp, TransactionLogEvent.BriefcaseDocumentRemovedFromOffline)
        {
            // With only an ID there is no revision, so docrevnum is saved as 0.
            _documentId = documentId;
            // An empty name keeps the formatted message valid when only the ID is known.
            _documentName = String.Empty;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called before saving the audit record.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // Both num and itemnum hold the document ID, matching what
            // StandardBriefcaseDocumentLogItem writes.
            this.DataObject.num = _documentId;
            this.DataObject.itemnum = _documentId;
            this.DataObject.docrevnum = _documentLatestAllowedRevisionId;

            // The base call comes last; it sets the message, ExtraInfo1 and ExtraInfo2 after these
            // columns.
            base.OnBeforeSave();
        }

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // Argument 0 is the ID and argument 1 the name, which is empty for the ID-only
            // constructor.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOC_REMOVED_OFFLINE"), _documentId, _documentName);
        }
        #endregion Methods
    }
}
