/*
 * Connects code that raises document, folder, admin, entity, report capture, cloud download and
 * file locality events to delegates registered for them. Handlers come in through the internal
 * static AddEventHandler overloads, and the public On methods call them synchronously in
 * registration order. Each On method first finds the manager, then checks that the event has a
 * handler, then calls it with the caller's arguments. Data source managers are fetched by name and
 * built on first request. Session managers sit in the session cache under CacheKey.EventManager,
 * and only the session add and remove methods create them. The nested enums and property classes
 * are the payloads that handlers receive.
 */
using Meldanix.Common.Core.ReportCapture;
using Meldanix.PlatterManagement.DataObjects;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Each data source has one shared EventManager, and a session may also have its own one in its
    /// cache. Document events reach both; every other kind reaches only the data source one.
    /// </summary>
    public class EventManager
    {
        #region Constructor

        /// <summary>
        /// Private, so the only instances are those built by the static helpers below: the session
        /// add and remove methods, and the factory that getDataSourceEventManager passes to the
        /// data source lookup.
        /// </summary>
        private EventManager(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        #endregion
        #region Private Fields

        /// <summary>
        /// Holds the data source name the manager was built for; a session manager takes its
        /// session's DataSourceName.
        /// </summary>
        private string _dataSourceName;

        #endregion

        #region Enums

        /// <summary>
        /// Each primary value is a single bit, from ArchiveDocument at 1 up to Transform at 2^38,
        /// so several kinds fit together in one long.
        /// </summary>
        [Flags]
        public enum DocumentEventType : long
        {
            Unknown = 0,
            ArchiveDocument = 1,
            UpdateDocument = 2,
            DeleteDocument = 4,
            UndeleteDocument = 8,
            PurgeDocument = 16,
            CommitDocument = 32,
            ManualDocumentEvent = 64,
            CompletelyDeleteRevision = 128,
            Create = 256,
            CreateDocument = 512,
            DocTypeChange = 1024,
            DocumentCreated = 2048,
            DocumentImport = 4096,
            DocumentIndexed = 8192,
            DocumentRevision = 16384,
            DocumentStore = 32768,
            DocumentTypeChanged = 65536,
            ExtensionSetChanged = 131072,
            FileDataChanged = 262144,
            FullTextOTFAnnoAdd = 524288,
            FullTextOTFAnnoUpdate = 1048576,
            Import = 2097152,
            ImportPage = 4194304,
            KeywordRecordsChanged = 8388608,
            KeywordValuesModified = 16777216,
            New = 33554432,
            NewDocument = 67108864,
            NewRevision = 134217728,
            RENDITION = 268435456,
            REVISION = 536870912,
            RenditionDataChanged = 1073741824,
            RevisionChecksumChanged = 2147483648,
            RevisionCreated = 4294967296,
            RevisionRemoved = 8589934592,
            RevisionUnremoved = 17179869184,
            Shred = 34359738368,
            Store = 68719476736,
            TEXT = 137438953472,
            Transform = 274877906944,
            /// <summary>
            /// Each alias reuses its target's value instead of taking a new bit. Deleted, Delete
            /// and DocumentDelete are all 4, like DeleteDocument, so a handler comparing against
            /// any one of them also matches the others.
            /// </summary>
            AddDocument = ArchiveDocument,
            AfterPurge = PurgeDocument,
            Archived = ArchiveDocument,
            Change = UpdateDocument,
            Commit = CommitDocument,
            Delete = DeleteDocument,
            Deleted = DeleteDocument,
            DocModify = UpdateDocument,
            DocumentDelete = DeleteDocument,
            DocumentModify = UpdateDocument,
            MANUALTRANSMISSION = ManualDocumentEvent,
            Modified = UpdateDocument,
            Purge = PurgeDocument,
            Purged = PurgeDocument,
            Undelete = UndeleteDocument,
            Undeletion = UndeleteDocument,
            Update = UpdateDocument,
            Updated = UpdateDocument,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            MarkedForRetentionPurge = 0x8000000000,
            ReceivedFromScan = 0x10000000000,
        }

        /// <summary>
        /// Records which parts of a document an event touched, separately from the event kind. The
        /// bits run from 1 up to VersionChanged at 2^42, and None (0) means no property changed.
        /// </summary>
        [Flags]
        public enum DocumentEventFlags : long
        {
            None = 0,
            Name = 1,
            DocumentDate = 2,
            Keywords = 4,
            DocumentType = 8,
            NewRevision = 16,
            FileType = 32,
            NewRendition = 64,
            Reindex = 128,
            PagesModified = 256,
            DeleteNote = 512,
            UpdateNote = 1024,
            CreatedNote = 2048,
            ChangedBatch = 4096,
            ActiveRevision = 8192,
            BoundWorkflowDocumentWasDeleted = 16384,
            BoundWorkflowDocumentWasRouted = 32768,
            DefaultRenditionChanged = 65536,
            DocIndex = 131072,
            DocReindex = 262144,
            DocType = 524288,
            FileAdded = 1048576,
            FileChanged = 2097152,
            FullTextObjIDSet = 4194304,
            IndexAttributes = 8388608,
            IndexNotes = 16777216,
            IndexPages = 33554432,
            IndexValues = 67108864,
            IntraDocumentAccess = 134217728,
            Keyword = 268435456,
            MetadataChanged = 536870912,
            ModifyDocumentNote = 1073741824,
            ModifyNote = 2147483648,
            Move = 4294967296,
            NOTE_RELATED = 8589934592,
            OverwriteExternalEvents = 17179869184,
            PageChange = 34359738368,
            Replace = 68719476736,
            ReplaceNoteText = 137438953472,
            RightsChanged = 274877906944,
            SecondaryEvent = 549755813888,
            TextFileChanged = 1099511627776,
            VersionAdded = 2199023255552,
            VersionChanged = 4398046511104,
            // The canvas privilege cache's name for a change of the document's indexing.
            UpdateIndexing = Reindex,
            // The GIS document listener's name for an update of the stored keywords.
            StoredKeywordUpdate = Keywords,
        }

        /// <summary>
        /// These are plain values, not flags. Delete (3) differs from FolderDeleted (2), and Purge
        /// (4) differs from FolderPurged (1), so a test for one name never matches the other.
        /// </summary>
        public enum FolderEventType : long
        {
            Unknown = 0,
            FolderPurged = 1,
            FolderDeleted = 2,
            Delete = 3,
            Purge = 4,
        }

        /// <summary>
        /// Numbered in sequence and not flags, so each admin event carries exactly one kind;
        /// AdminEventProperties holds the ids involved.
        /// </summary>
        public enum AdminEventType : long
        {
            Unknown = 0,
            UserDeactivated = 1,
            UserAddedToUsergroup = 2,
            UserRemovedFromUsergroup = 3,
            CreateUserGroupXUserXName = 4,
            DeleteUser = 5,
            DeleteUserGroupXUser = 6,
        }

        /// <summary>
        /// Not a flags enum: the first three values are 1, 2 and 4, but the rest run 5 through 10.
        /// Values must be compared for equality; read as bits, Create (5) would look like
        /// EntityItemCreated plus EntityItemDeleted.
        /// </summary>
        public enum EntityEventType : long
        {
            Unknown = 0,
            EntityItemCreated = 1,
            EntityItemUpdated = 2,
            EntityItemDeleted = 4,
            Create = 5,
            Delete = 6,
            EntityItemAdded = 7,
            EntityItemModified = 8,
            EntityItemSaved = 9,
            Update = 10,
        }

        /// <summary>
        /// Unset (-1) is kept apart from Unknown (0); a field of this type that is never assigned
        /// holds 0 and so reads as Unknown, not Unset.
        /// </summary>
        public enum ReportCaptureEventType : long
        {
            Unset = -1,
            Unknown = 0,
            BatchDone = 1,
            DocumentAdded = 2,
            DocumentDone = 3,
            ReportCaptured = 4,
        }

        /// <summary>
        /// Only the values 3 and 4 exist, and OnFileLocalityChange hands the given one straight to
        /// handlers along with diskgroupnum, logicalplatternum and filepath.
        /// </summary>
        public enum FileLocalityChangeEventType : long
        {
            CachePopulated = 3,
            CachePurged = 4
        }

        #endregion

        #region Document Event

        /// <summary>
        /// Registers on the session's own manager, so the handler hears only document events raised
        /// with this session, during OnDocumentEvent's second step.
        /// </summary>
        internal static void AddEventHandler(Session session, DocumentEventHandler eventHandler)
        {
            // The session manager is created on first use and kept in the session cache, so later
            // handlers and raised events find the same instance.
            if (!tryGetSessionEventManager(session, out EventManager em))
            {
                em = new EventManager(session.DataSourceName);
                session.Cache.AddItem(CacheKey.EventManager, em);
            }

            // Each call appends to the invocation list; a later RemoveEventHandler with an equal
            // delegate takes off one occurrence, the last one added.
            em._documentEvent += eventHandler;
        }

        internal static void RemoveEventHandler(Session session, DocumentEventHandler eventHandler)
        {
            // Removing also creates the session manager when none exists, so a remove before any
            // add leaves an empty manager in the cache.
            if (!tryGetSessionEventManager(session, out EventManager em))
            {
                em = new EventManager(session.DataSourceName);
                session.Cache.AddItem(CacheKey.EventManager, em);
            }

            // Removing a delegate that is not in the list leaves the event unchanged and raises no
            // error.
            em._documentEvent -= eventHandler;
        }

        internal static void AddEventHandler(string dataSourceName, DocumentEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);

            // Data source handlers are registered once only: a delegate equal to one already in
            // the list is skipped, so repeated registration does not fire a handler twice. Session
            // handlers get no such check.
            if (em._documentEvent != null)
            {
                // Delegate Equals compares target object and method, so a new delegate built over
                // the same method of the same instance counts as a duplicate.
                foreach (Delegate del in em._documentEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._documentEvent += eventHandler;
        }
        /// <summary>
        /// Cloud download job handlers exist only at data source level, and their raise method
        /// takes a data source name rather than a session.
        /// </summary>
        internal static void AddEventHandler(string dataSourceName, CloudFileDownloadJobEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);

            if (em._cloudFileDownloadJobEvent != null)
            {
                foreach (Delegate del in em._cloudFileDownloadJobEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._cloudFileDownloadJobEvent += eventHandler;
        }

        /// <summary>
        /// File locality handlers follow the same once-only registration, also at data source level
        /// only.
        /// </summary>
        internal static void AddEventHandler(string dataSourceName, FileLocalityChangeEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);

            if (em._fileLocalityChangeEvent != null)
            {
                foreach (Delegate del in em._fileLocalityChangeEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._fileLocalityChangeEvent += eventHandler;
        }

        /// <summary>
        /// Optional details that travel with a document event; each nullable id stays null unless
        /// the raising code sets it, so null means no value was supplied.
        /// </summary>
        public class DocumentEventProperties
        {
            public DocumentEventProperties()
            {
                MeditechRetrievalIDAdded = false;
            }

            /// <summary>
            /// Separate from the eventType and flags arguments of OnDocumentEvent, which passes
            /// this object along without filling these two properties.
            /// </summary>
            public DocumentEventType EventType { get; set; }

            public DocumentEventFlags EventFlags { get; set; }

            public StorageOptions StoreDocumentOptions { get; set; }

            public Note Note { get; set; }

            public long? PreviousDocumentTypeID { get; set; }
            public long? PreviousFileTypeID { get; set; }
            public long? RevisionItemDocRevNum { get; set; }
            public long? RevisionItemFileTypeNum { get; set; }
            public bool MeditechRetrievalIDAdded { get; set; }
            public long? RenditionItemDocRevNum { get; set; }
            public long? RenditionItemFileTypeNum { get; set; }
            public long? PreviousBatchID { get; set; }
        }

        /// <summary>
        /// Raises a document event that changes no property of the document.
        /// </summary>
        public static void OnDocumentEvent(Session session, Document document, DocumentEventType eventType)
        {
            // Passes a new empty properties object rather than null, so handlers of events raised
            // this way get an object with every nullable id null.
            OnDocumentEvent(session, document, eventType, DocumentEventFlags.None, new DocumentEventProperties());
        }

        /// <summary>
        /// Every handler receives the same properties instance, so a change one handler makes to it
        /// is seen by the handlers that run after it.
        /// </summary>
        public static void OnDocumentEvent(Session session, Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
        {
            //raise event for the datasource
            EventManager datasourceServerEM = getDataSourceEventManager(session.DataSourceName);

            // The null check is needed because invoking an event with no handlers throws; when
            // none are registered this step is skipped.
            if (datasourceServerEM._documentEvent != null)
            {
                // Data source handlers run before session handlers; an exception from either stops
                // the rest.
                datasourceServerEM._documentEvent(session, document, eventType, flags, properties);
            }

            //raise event for the session
            if (tryGetSessionEventManager(session, out EventManager sessionEM) && sessionEM._documentEvent != null)
            {
                // tryGetSessionEventManager creates nothing, so a session that never added or
                // removed a handler has no manager and skips this step.
                sessionEM._documentEvent(session, document, eventType, flags, properties);
            }
        }

        /// <summary>
        /// Runs only data source handlers; isLastFile is passed through unchanged for the handlers
        /// to act on.
        /// </summary>
        public static void OnCloudFileDownloadJobEvent(string dataSourceName, FileDownloadRequest downloadRequest, bool isLastFile)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(dataSourceName);

            if (datasourceServerEM._cloudFileDownloadJobEvent != null)
            {
                datasourceServerEM._cloudFileDownloadJobEvent(dataSourceName, downloadRequest, isLastFile);
            }
        }

        public static void OnFileLocalityChange(string dataSourceName, long diskgroupnum, long logicalplatternum, string filepath, FileLocalityChangeEventType eventType)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(dataSourceName);

            if (datasourceServerEM._fileLocalityChangeEvent != null)
            {
                datasourceServerEM._fileLocalityChangeEvent(dataSourceName, diskgroupnum, logicalplatternum, filepath, eventType);
            }
        }

        /// <summary>
        /// These events are private, so outside code can add to them or raise them only through the
        /// static methods here; the only removal this class offers is RemoveEventHandler for
        /// session document handlers.
        /// </summary>
        private event DocumentEventHandler _documentEvent;
        private event AdminEventHandler _adminEvent;
        private event EntityEventHandler _entityEvent;
        private event FolderEventHandler _folderEvent;
        private event ReportCaptureEventHandler _reportCaptureEvent;
        private event CloudFileDownloadJobEventHandler _cloudFileDownloadJobEvent;
        private event FileLocalityChangeEventHandler _fileLocalityChangeEvent;
        #endregion

        #region Admin Events

        /// <summary>
        /// Both ids are nullable, so an admin event may carry a user, a group, both or neither.
        /// </summary>
        public class AdminEventProperties
        {
            public long? UserID { get; set; }
            public long? UserGroupID { get; set; }
        }

        internal static void AddEventHandler(string dataSourceName, AdminEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);
            if (em._adminEvent != null)
            {
                foreach (Delegate del in em._adminEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._adminEvent += eventHandler;
        }

        public static void OnAdminEvent(Session session, AdminEventType type, AdminEventProperties props)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(session.DataSourceName);

            if (datasourceServerEM._adminEvent != null)
            {
                datasourceServerEM._adminEvent(session, type, props);
            }
        }

        #endregion

        #region Entity Events

        /// <summary>
        /// EntityItem is typed as object, so handlers cast it to whatever type the raising code
        /// stored.
        /// </summary>
        public class EntityEventProperties
        {
            public object EntityItem { get; set; }
        }


        internal static void AddEventHandler(string dataSourceName, EntityEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);
            if (em._entityEvent != null)
            {
                foreach (Delegate del in em._entityEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._entityEvent += eventHandler;
        }

        /// <summary>
        /// Entity events, like admin, folder and report capture events, reach only the data source
        /// manager even though a session is given; the session reaches handlers only as their first
        /// argument.
        /// </summary>
        public static void OnEntityEvent(Session session, EntityEventType type, EntityEventProperties props)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(session.DataSourceName);

            if (datasourceServerEM._entityEvent != null)
            {
                datasourceServerEM._entityEvent(session, type, props);
            }
        }

        #endregion

        #region Folder Event

        /// <summary>
        /// Carries the affected Folder; the kind of change arrives separately as the
        /// FolderEventType argument.
        /// </summary>
        public class FolderEventProperties
        {
            public Folder Folder { get; set; }
        }

        internal static void AddEventHandler(string dataSourceName, FolderEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);
            if (em._folderEvent != null)
            {
                foreach (Delegate del in em._folderEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._folderEvent += eventHandler;
        }

        public static void OnFolderEvent(Session session, FolderEventType type, FolderEventProperties props)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(session.DataSourceName);
            if (datasourceServerEM._folderEvent != null)
            {
                datasourceServerEM._folderEvent(session, type, props);
            }
        }
        #endregion

        #region Report Capture Event

        /// <summary>
        /// Public fields rather than properties; the Session field is filled only by the
        /// constructor or by whoever sets it, apart from the session argument of
        /// OnReportCaptureEvent.
        /// </summary>
        public class ReportCaptureEventProperties
        {
            public Session Session;
            public long BatchID;
            public ReportCaptureSource SourceName;
            public string SourceID;
            public ReportCaptureResult Result;
            public List<ReportCaptureDocumentInfo> DocumentsAdded;

            /// <summary>
            /// Implicit values run from Unset at 0 to Unknown at 13, so Error = 14 and Unavailable
            /// = 15 continue the sequence without clashing. FAILED and Fail equal Failed (4),
            /// SUCCESS equals Success (1), and Cancel equals Canceled (2).
            /// </summary>
            public enum ReportCaptureResult
            {
                Unset,
                Success,
                Canceled,
                Deleted,
                Failed,
                Check,
                Ignored,
                DocumentDeleteNotSupported,
                FatalError,
                INVALID,
                NonFatalError,
                SYSTEMCANCELLED,
                USERCANCELLED,
                Unknown,
                FAILED = Failed,
                SUCCESS = Success,
                Error = 14,
                Unavailable = 15,
                Fail = Failed,
                Cancel = Canceled,
            }

            /// <summary>
            /// The defaults mark an event not yet filled in: no session, batch -1, Unset source and
            /// result, and an empty document list rather than null.
            /// </summary>
            public ReportCaptureEventProperties() : this(null, -1, ReportCaptureSource.Unset, string.Empty, ReportCaptureResult.Unset, new List<ReportCaptureDocumentInfo>())
            {
            }

            /// <summary>
            /// documentsAdded is stored as given, not copied, so later changes to the caller's list
            /// show through, and a null argument leaves the field null.
            /// </summary>
            public ReportCaptureEventProperties(Session session, long batchID, ReportCaptureSource sourceName, string sourceID, ReportCaptureResult result, List<ReportCaptureDocumentInfo> documentsAdded)
            {
                Session = session;
                BatchID = batchID;
                SourceName = sourceName;
                SourceID = sourceID;
                Result = result;
                DocumentsAdded = documentsAdded;
            }

            public class ReportCaptureDocumentInfo
            {
                public long ReportCaptureDocumentID;
                public long DocumentID;
                public long DocumentRevision;
                public long DocumentRendition;
                /// <summary>
                /// Neither constructor sets Result, so it starts at Unset, the member with value 0.
                /// </summary>
                public ReportCaptureResult Result;

                /// <summary>
                /// The parameterless form sets all four ids to zero.
                /// </summary>
                public ReportCaptureDocumentInfo() : this(0, 0, 0, 0)
                {

                }

                public ReportCaptureDocumentInfo(long reportCaptureDocumentID, long documentID, long documentRevision, long documentRendition)
                {
                    ReportCaptureDocumentID = reportCaptureDocumentID;
                    DocumentID = documentID;
                    DocumentRevision = documentRevision;
                    DocumentRendition = documentRendition;
                }
            }
        }


        internal static void AddEventHandler(string dataSourceName, ReportCaptureEventHandler eventHandler)
        {
            EventManager em = getDataSourceEventManager(dataSourceName);
            if (em._reportCaptureEvent != null)
            {
                foreach (Delegate del in em._reportCaptureEvent.GetInvocationList())
                {
                    if (del.Equals(eventHandler))
                    {
                        return;
                    }
                }
            }
            em._reportCaptureEvent += eventHandler;
        }

        /// <summary>
        /// Report capture handlers receive the type argument and props exactly as given; nothing
        /// here checks props for null.
        /// </summary>
        public static void OnReportCaptureEvent(Session session, ReportCaptureEventType type, ReportCaptureEventProperties props)
        {
            EventManager datasourceServerEM = getDataSourceEventManager(session.DataSourceName);
            if (datasourceServerEM._reportCaptureEvent != null)
            {
                datasourceServerEM._reportCaptureEvent(session, type, props);
            }
        }
        #endregion

        private static EventManager getDataSourceEventManager(string dataSourceName)
        {
            // The manager is built lazily per data source name and then reused for every later
            // call with that name.
            return PersistentDataSourceObjects.GetObject<EventManager>(dataSourceName, dsn => new EventManager(dsn));
        }

        /// <summary>
        /// Returns false with a null manager when the session cache has no entry under
        /// CacheKey.EventManager; it never creates one.
        /// </summary>
        private static bool tryGetSessionEventManager(Session session, out EventManager em)
        {
            return session.Cache.TryGetItem(CacheKey.EventManager, out em);
        }
    }
}
