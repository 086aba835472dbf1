namespace Meldanix.Core.ReportCapture.Handlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core.ReportCapture;
    using FenteLor;

    using RCDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureDocumentDataAccess;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Used to encapsulate an OnBase Report Capture Document and states that were set on the object after
    /// it was populated by the data access layer.
    ///
    /// The report capture document represents a single document from an external program. It is an individual piece
    /// of a Report Capture Request. The document hold the pointers to how OnBase should import this document
    /// from the external source (FilePath). It represents a single document that OnBase should create,
    /// but OnBase doesn't do anything to set that process in motion, it is an observer, picking off requests when
    /// it sees their states as ready for OnBase to import.
    /// </summary>
    public class ReportCaptureDocument
    {
        #region Properties

        internal Session Session { get; }

        /// <summary>
        /// Each property of this class reads and writes this record directly, so its dirty columns
        /// are what Save persists and what Save inspects.
        /// </summary>
        internal repcapdocument BackingItem { get; }

        #endregion
        #region Constructors
        /// <summary>
        /// Encapsulates a report capture document, which represents
        /// a single document from an external program. It is an individual piece
        /// of a Report Capture Request. The document hold the pointers to how OnBase
        /// should import this document from the external source (FilePath).
        /// </summary>
        public ReportCaptureDocument(Session session)
            : this(session, new repcapdocument())
        {
        }

        /// <summary>
        /// A constructor to initialize the report capture document object.
        /// </summary>
        public ReportCaptureDocument(Session session, repcapdocument repCapDocument)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(repCapDocument, nameof(repCapDocument));
            Session = session;
            BackingItem = repCapDocument;
            // A new record starts with the Create action; a loaded record keeps its stored action.
            if (repCapDocument.IsNew)
            {
                this.Action = ReportCaptureAction.Create;
            }
        }
        #endregion

        #region Object Properties

        /// <summary>
        /// The primary ID of the report capture document.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return this.BackingItem.rcdocumentnum;
            }

            set
            {
                this.BackingItem.rcdocumentnum = value;
            }
        }

        /// <summary>
        /// The primary ID of the report capture request.
        /// </summary>
        public long RequestID
        {
            get
            {
                return this.BackingItem.rcrequestnum;
            }

            set
            {
                this.BackingItem.rcrequestnum = value;
            }
        }

        /// <summary>
        /// The sequence within the request.
        /// </summary>
        public long DocumentSequenceOrder
        {
            get
            {
                return this.BackingItem.seqnum;
            }

            set
            {
                this.BackingItem.seqnum = value;
            }
        }

        /// <summary>
        /// The external document type that is sent from the external vendor.
        /// </summary>
        public string ExternalDocumentType
        {
            get
            {
                return this.BackingItem.rcextdoctype;
            }

            set
            {
                this.BackingItem.rcextdoctype = value;
            }
        }

        /// <summary>
        /// The status of the report capture document
        /// </summary>
        public ReportCaptureDocumentStatus DocumentStatus
        {
            get
            {
                return (ReportCaptureDocumentStatus)this.BackingItem.status;
            }
            set
            {
                // Assigning Null leaves the stored status unchanged, so Null can never be written
                // through this property.
                if (value != ReportCaptureDocumentStatus.Null)
                {
                    this.BackingItem.status = (long)value;
                }
            }
        }

        /// <summary>
        /// The primary ID of the file type used by the external source.
        /// </summary>
        public long FileTypeID
        {
            get
            {
                return this.BackingItem.filetypenum;
            }

            set
            {
                this.BackingItem.filetypenum = value;
            }
        }

        /// <summary>
        /// The file paths to be imported - which locations OnBase should attempt to import this document from.
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.BackingItem.rcfilepath;
            }

            set
            {
                this.BackingItem.rcfilepath = value;
            }
        }

        /// <summary>
        /// The document ID in OnBase.
        /// </summary>
        public long OnBaseDocumentID
        {
            get
            {
                return this.BackingItem.itemnum;
            }

            set
            {
                this.BackingItem.itemnum = value;
            }
        }

        /// <summary>
        /// The commit date of the inserted into OnBase.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return this.BackingItem.datecreated;
            }

            set
            {
                this.BackingItem.datecreated = value;
            }
        }

        /// <summary>
        /// The date of the last action performed against the report capture document.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return this.BackingItem.lastmodified;
            }

            set
            {
                this.BackingItem.lastmodified = value;
            }
        }

        /// <summary>
        /// The User who committed the document into OnBase.
        /// </summary>
        public long CreatedBy
        {
            get
            {
                return this.BackingItem.createdusernum;
            }

            set
            {
                this.BackingItem.createdusernum = value;
            }
        }

        /// <summary>
        /// The User who performed the last action against the report capture document.
        /// </summary>
        public long LastModifiedBy
        {
            get
            {
                return this.BackingItem.lastmodifiedusernum;
            }

            set
            {
                this.BackingItem.lastmodifiedusernum = value;
            }
        }

        /// <summary>
        /// The ID of the availability, the document is currently in. Mainly used for logging purposes.
        /// </summary>
        public ReportCaptureAvailability Availability
        {
            get
            {
                return (ReportCaptureAvailability)this.BackingItem.availabilityid;
            }

            set
            {
                // Null is ignored here as with DocumentStatus, so the stored availability keeps
                // its last real value.
                if (value != ReportCaptureAvailability.Null)
                {
                    this.BackingItem.availabilityid = (long)value;
                }
            }
        }

        /// <summary>
        /// The id of the last process performed on the document.
        /// </summary>
        public long ProcessID
        {
            get
            {
                return this.BackingItem.processnum;
            }

            set
            {
                this.BackingItem.processnum = value;
            }
        }

        /// <summary>
        /// The type of action performed on the document. Mainly used for logging purposes.
        /// </summary>
        public ReportCaptureAction Action
        {
            get
            {
                return (ReportCaptureAction)this.BackingItem.useractionid;
            }

            set
            {
                // Null is ignored so the stored action keeps its last real value.
                if (value != ReportCaptureAction.Null)
                {
                    this.BackingItem.useractionid = (long)value;
                }
            }
        }

        /// <summary>
        /// A user supplied reason for the last action performed.
        /// </summary>
        public string Reason
        {
            get
            {
                return this.BackingItem.changereason;
            }

            set
            {
                // Null is stored as an empty string, so the reason column never receives null from
                // this setter.
                this.BackingItem.changereason = value == null ? string.Empty : value;
            }
        }

        /// <summary>
        /// Indicates whether the report capture document has been deleted or not.
        /// </summary>
        public bool Deleted
        {
            get
            {
                // Only the value 1 counts as deleted; any other stored number reads as not
                // deleted.
                return this.BackingItem.rcdeleted == 1;
            }

            set
            {
                this.BackingItem.rcdeleted = value ? 1 : 0;
            }
        }

        /// <summary>
        /// The OnBase revision of the document created in OnBase.
        /// </summary>
        public long OnBaseDocumentRevision
        {
            get
            {
                return this.BackingItem.itemrevisionnum;
            }

            set
            {
                this.BackingItem.itemrevisionnum = value;
            }
        }

        /// <summary>
        /// Indicates whether or not this object was created in the data access layer
        /// or from data returned from the database
        /// </summary>
        public bool IsNew => BackingItem.IsNew;

        /// <summary>
        /// Indicates whether or not the object has been edited since its initialization.
        /// </summary>
        public bool IsDirty => BackingItem.IsDirty;
        #endregion

        /// <summary>
        /// Persists the document, announces it once it is done, and may recompute the parent
        /// request's state.
        /// </summary>
        public void Save()
        {
            var access = new RCDataAccess(this.Session);
            // The dirty check must run before saving, because the save may clear the dirty
            // columns. A new record never triggers the request sync, only a status change on an
            // existing one does.
            bool syncronizeRequestStatus = !IsNew && GetDirtyColumns().Contains(repcapdocument.Columns.STATUS);
            // The added notice goes out only when the save succeeds and IsDone is true; a failed
            // save does nothing further.
            if (access.Save(this))
            {
                if (IsDone())
                {
                    RCUtil.SendDocumentAdded(Session, this);
                }
                if (syncronizeRequestStatus)
                {
                    // The request's state is derived from its documents, so it is recomputed only
                    // when this document's status actually changed.
                    ReportCaptureRequest.DeriveRequestState(Session, RequestID);
                }
            }
        }

        public static ReportCaptureDocument GetDocument(Session session, long documentID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocument(documentID);
        }

        public static ReportCaptureDocument GetDocument(Session session, long requestID, long sequence)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocument(requestID, sequence);
        }

        public static ReportCaptureDocumentList GetDocuments(Session session, long requestID, ReportCaptureDocumentStatus status)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocuments(requestID, status);
        }

        public static List<EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo> GetDocumentsForBatchID(Session session, long batchID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocumentsForBatchID(batchID);
        }

        /// <summary>
        /// Loads each document one at a time by ID, so a batch of n documents takes n+1 data access
        /// calls. A document that returns null is still added to the list.
        /// </summary>
        public static ReportCaptureDocumentList GetRCDocumentListForBatchID(Session session, long batchID)
        {
            var rcda = new RCDataAccess(session);
            List<EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo> docInfos = rcda.GetDocumentsForBatchID(batchID);
            var docs = new List<ReportCaptureDocument>();
            foreach (var docInfo in docInfos)
            {
                docs.Add(GetDocument(session, docInfo.ReportCaptureDocumentID));
            }

            return new ReportCaptureDocumentList(docs);
        }

        public static ReportCaptureDocumentList GetDocumentsForRequestID(Session session, long requestID)
        {
            var rcda = new RCDataAccess(session);

            return rcda.GetDocumentsForRequestID(requestID);
        }

        public static ReportCaptureDocumentList GetDocumentsForRequestIDandStatus(Session session, long requestID, ReportCaptureDocumentStatus status)
        {
            var rcda = new RCDataAccess(session);

            return rcda.GetDocumentsForRequestIDandStatus(requestID, status);
        }

        public static ReportCaptureDocumentList GetLoadedDocumentsForRequestID(Session session, long requestID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetLoadedDocumentsForRequestID(requestID);
        }

        public static bool DocumentIDExists(Session session, long documentID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.DocumentIDExists(documentID);
        }

        /// <summary>
        /// Retrieves a list of dirty columns in the underlying repcapdocument business object.
        /// </summary>
        /// <returns>a list of dirty columns in the underlying repcapdocument business object.</returns>
        public string[] GetDirtyColumns()
        {
            return this.BackingItem.GetDirtyColumns();
        }

        internal void ClearDirtyColumns()
        {
            this.BackingItem.ClearDirtyColumns();
        }

        /// <summary>
        /// Completed is always done. Loaded, Verified and Imported count as done only once an
        /// archive document exists (ID &gt; 0) and a revision has been set (revision &gt;= 0). For
        /// example, Loaded with ID 42 and revision 0 is done; Loaded with ID 0 is not.
        /// </summary>
        public bool IsDone()
        {
            if (DocumentStatus == ReportCaptureDocumentStatus.Completed)
            {
                return true;
            }
            if ((DocumentStatus == ReportCaptureDocumentStatus.Loaded 
                || DocumentStatus == ReportCaptureDocumentStatus.Verified 
                || DocumentStatus == ReportCaptureDocumentStatus.Imported) 
                && OnBaseDocumentID > 0 
                && OnBaseDocumentRevision > -1)
            {
                return true;
            }
            return false;
        }
    }
}
