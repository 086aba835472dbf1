/*
 * Holds one document tracking record, which marks a document either as an exception or as an
 * exclusion, and stores it through the service from DocTrackDataAccessRegistry. Each static create
 * method builds a new record from the session, document and child folder and passes it to
 * AddException, then saves an audit entry. DeleteException removes a record by document, child
 * folder and code, then writes its own audit entry. The query methods return lists from the same
 * service, and only the institution query sorts its list. Most properties read or write the
 * wrapped dataObject row, but MessageTitle and Severity live only in fields on this object.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;

    public class DocTrackDocException : CoreDataObjectContainerDataSourceBased<doctracdocexception>
    {
        /// <summary>
        /// These two fields are never written to the row. They start as an empty string and the
        /// enum default, and change only through their public setters.
        /// </summary>
        private string _messageTitle = string.Empty;
        private MessageSeverity _severity;

        /// <summary>
        /// A docTrackMsgID of 0 skips the message lookup. A nonzero ID must resolve through
        /// GetMessage, or NotSupportedException is thrown before anything is stored. The ID itself
        /// is not stored, because the record's ExceptionCode is set to 0.
        /// </summary>
        public static void CreateExclusion(Session session, long docTrackMsgID, Document doc, string msgText, ExclusionCode exclusionCode, Folder childFolder)
        {
            if ((docTrackMsgID != 0L) && (Meldanix.Core.DocTrackMessage.GetMessage(session, docTrackMsgID) == null))
            {
                throw new NotSupportedException("Unable to create the specified Document Tracking exclusion type.");
            }
            DocTrackDocException newExclusion = new DocTrackDocException();
            newExclusion.DocumentID = doc.ID;
            // A FolderID and ExceptionCode of zero are what set an exclusion row apart from an
            // exception row made by CreateException.
            newExclusion.FolderID = 0L;
            newExclusion.ExceptionCode = 0L;
            newExclusion.ExclusionCode = exclusionCode;
            newExclusion.DocTrackMessage = msgText;
            // The institution is read through childFolder.ParentFolder, so the child folder must
            // have a parent loaded.
            newExclusion.Institution = childFolder.ParentFolder.Institution;
            // The timestamp comes from the data source's clock, not the local machine, so
            // CreateDate matches other times in the database.
            newExclusion.CreateDate = DataSource.GetDataSourceTime(session.DataSourceName);
            newExclusion.UserID = session.User.ID;
            newExclusion.Flags = 0L;
            // The row is stored before the audit entry is built, so if AddException throws, no
            // audit entry is written.
            DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).AddException(newExclusion);
            // Only ExclusionCode.Permanent gets the PermanentExclusionCreated entry. Every other
            // code, None included, is logged as ExclusionCreated.
            if (exclusionCode == ExclusionCode.Permanent)
            {
                Meldanix.Core.Audit.LogDocTrackItem.PermanentExclusionCreated entry = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.PermanentExclusionCreated>(session);
                // In the audit entry, FolderID is the parent folder and ChildFolderID is the child
                // folder.
                entry.FolderID = childFolder.ParentFolderID;
                entry.ChildFolderID = childFolder.ID;
                entry.Document = doc;
                entry.Save();
            }
            else
            {
                Meldanix.Core.Audit.LogDocTrackItem.ExclusionCreated entry = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.ExclusionCreated>(session);
                entry.FolderID = childFolder.ParentFolderID;
                entry.ChildFolderID = childFolder.ID;
                entry.Document = doc;
                entry.Save();
            }
        }

        /// <summary>
        /// Here exceptionCode is a DocTrackMessage ID. Unlike CreateExclusion, a value of 0 gets no
        /// exemption: it must resolve, or NotSupportedException is thrown.
        /// </summary>
        public static void CreateException(Session session, Document doc, string msg, long exceptionCode, Folder childFolder)
        {
            if (Meldanix.Core.DocTrackMessage.GetMessage(session, exceptionCode) == null)
            {
                throw new NotSupportedException("Unable to create the specified Document Tracking exception type.");
            }
            DocTrackDocException newException = new DocTrackDocException();
            newException.DocumentID = doc.ID;
            // Storing the child folder's ID lets GetExceptionList and DeleteException find this
            // row by document and child folder.
            newException.FolderID = childFolder.ID;
            newException.ExceptionCode = exceptionCode;
            newException.ExclusionCode = ExclusionCode.None;
            newException.DocTrackMessage = msg;
            newException.Institution = childFolder.ParentFolder.Institution;
            newException.CreateDate = DataSource.GetDataSourceTime(session.DataSourceName);
            newException.UserID = session.User.ID;
            newException.Flags = 0L;
            DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).AddException(newException);
            Meldanix.Core.Audit.LogDocTrackItem.ExceptionCreated entry = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.ExceptionCreated>(session);
            entry.FolderID = childFolder.ParentFolderID;
            entry.ChildFolderID = childFolder.ID;
            entry.Document = doc;
            // The exception audit entry also records the code, which the exclusion entries above
            // do not.
            entry.ExceptionCode = exceptionCode;
            entry.Save();
        }

        /// <summary>
        /// Orders records by ascending ExceptionCode. For example, codes 3 vs 7 give -1, 7 vs 7
        /// give 0 and 9 vs 7 give 1. Exclusions carry code 0, so they sort ahead of exceptions.
        /// </summary>
        public static int DocTrackDocExceptionComparer(DocTrackDocException e1, DocTrackDocException e2)
        {
            if (e1.ExceptionCode < e2.ExceptionCode)
            {
                return -1;
            }
            return (e1.ExceptionCode == e2.ExceptionCode ? 0 : 1);
        }

        /// <summary>
        /// Returns false without touching storage when the code does not resolve to a message.
        /// Otherwise it issues the delete, saves an ExceptionDeleted audit entry and returns true.
        /// The result of the delete call is not examined.
        /// </summary>
        public static bool DeleteException(Session session, Document document, Folder childFolder, long exceptionCode)
        {
            if (Meldanix.Core.DocTrackMessage.GetMessage(session, exceptionCode) == null)
            {
                return false;
            }
            DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).DeleteException(document.ID, childFolder.ID, exceptionCode);
            Meldanix.Core.Audit.LogDocTrackItem.ExceptionDeleted entry = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.ExceptionDeleted>(session);
            entry.FolderID = childFolder.ParentFolderID;
            entry.ChildFolderID = childFolder.ID;
            entry.Document = document;
            entry.ExceptionCode = exceptionCode;
            entry.Save();
            return true;
        }

        /// <summary>
        /// Returns the list in whatever order the service gives it.
        /// </summary>
        public static DocTrackDocExceptionList GetExceptionList(string datasourceName, long docID, long childFolderID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetExceptions(docID, childFolderID);

        public static DocTrackDocExceptionList GetExceptionsForInstitution(string datasourceName, long institution)
        {
            DocTrackDocExceptionList exceptionsForInstitution = DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetExceptionsForInstitution(institution);
            // Sorts the list in place by exception code using the comparison above.
            exceptionsForInstitution.Sort(new Comparison<DocTrackDocException>(DocTrackDocException.DocTrackDocExceptionComparer));
            return exceptionsForInstitution;
        }

        /// <summary>
        /// Filters on the service side to records whose message severity is Normal.
        /// GetSevereExceptions does the same for Severe.
        /// </summary>
        public static DocTrackDocExceptionList GetNormalExceptions(string datasourceName, long docID, long childFolderID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetExceptionsOfSeverity(docID, childFolderID, MessageSeverity.Normal);

        public static DocTrackDocExceptionList GetSevereExceptions(string datasourceName, long docID, long childFolderID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetExceptionsOfSeverity(docID, childFolderID, MessageSeverity.Severe);

        /// <summary>
        /// The setter is private, so a create date is assigned only by the static create methods.
        /// </summary>
        public DateTime CreateDate
        {
            get => 
                base.dataObject.createdate;
            private set => 
                base.dataObject.createdate = value;
        }

        public long DocumentID
        {
            get => 
                base.dataObject.itemnum;
            set => 
                base.dataObject.itemnum = value;
        }

        public string DocTrackMessage
        {
            get => 
                base.dataObject.doctracmessage;
            set => 
                base.dataObject.doctracmessage = value;
        }

        public long ExceptionCode
        {
            get => 
                base.dataObject.exceptioncode;
            set => 
                base.dataObject.exceptioncode = value;
        }

        /// <summary>
        /// The row stores this value as a long. Reading it goes through Convert.ToInt32, which
        /// throws OverflowException if the stored value falls outside the int range.
        /// </summary>
        public ExclusionCode ExclusionCode
        {
            get => 
                ((ExclusionCode) Convert.ToInt32(base.dataObject.exclusioncode));
            set => 
                base.dataObject.exclusioncode = Convert.ToInt64(value);
        }

        public long Flags
        {
            get => 
                base.dataObject.flags;
            set => 
                base.dataObject.flags = value;
        }

        public long FolderID
        {
            get => 
                base.dataObject.foldernum;
            set => 
                base.dataObject.foldernum = value;
        }

        /// <summary>
        /// Institution, like UserID and CreateDate, has a private setter, so it is set only when
        /// the record is created.
        /// </summary>
        public long Institution
        {
            get => 
                base.dataObject.institution;
            private set => 
                base.dataObject.institution = value;
        }

        /// <summary>
        /// MessageTitle and Severity are not persisted, so callers must fill them after loading if
        /// they need them.
        /// </summary>
        public string MessageTitle
        {
            get => 
                this._messageTitle;
            set => 
                this._messageTitle = value;
        }

        public MessageSeverity Severity
        {
            get => 
                this._severity;
            set => 
                this._severity = value;
        }

        public long UserID
        {
            get => 
                base.dataObject.usernum;
            private set => 
                base.dataObject.usernum = value;
        }
    }
}
