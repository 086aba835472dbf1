/*
 * Models one stored document: its row data, name, dates, status, notes, revisions and versions,
 * locks, rescan and add-page marks, and the document's life cycle (delete, undelete, purge). Field
 * values live in the inherited dataObject row, while type, notes, file type, geo locations,
 * highest version and destruction state are loaded on first read and cached in private fields
 * until Refresh or a mutating call clears them. Revision access runs through getRevision, which
 * builds a blank revision for new documents or a placeholder for destroyed ones. Every lock
 * request passes tryLock or tryUnlock. Mutating actions first ask IsActionAllowed, which checks
 * the document's doc lock entries.
 */
using Meldanix.Authentication;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Data;
using Meldanix.Core.DocLock;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.DocLock;
using Meldanix.Drawing;
using Meldanix.Foldering;
using Meldanix.IO;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PlatterManagement;
using Meldanix.ReportingDashboards.Shared;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Workflow;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core
{
    /// <summary>
    /// Abstract base of stored documents. Subclasses supply revisions, retention, signatures,
    /// keyword storage and Save, while this class holds the row-backed fields and the shared rules
    /// that call those members.
    /// </summary>
    [ElementClass(ElementSerialization.AllPublicReadable)]
    public abstract class Document : KeywordContainerCore<itemdata>, IDocument, IWorkItemWithKeywords, ILockable, IEquatable<IWorkItem>, IDocumentDataObject, IEquatable<Document>, IAutoNameable, Batch.ICaptureCoreDocument
    {
        /// <summary>
        /// The document privilege values under the name workflow's security clearances read them.
        /// </summary>
        public static class Privileges
        {
            public const DocumentPrivilege None = DocumentPrivilege.None;
        }

        /// <summary>
        /// The reason stored with a document lock (doclock.lockreason). Locks of records
        /// management (reason 1) are dropped when no records management licence is present.
        /// </summary>
        public enum DocumentLockReason : long
        {
            RIM = 1,
            DocPlanLock = 2
        }

        /// <summary>
        /// Cached document type. The DocumentType getter fills it from DocumentTypeID on first
        /// read, and Refresh clears it so the next read looks the type up again.
        /// </summary>
        private DocumentType _documentType;

        /// <summary>
        /// Cached default file type, copied from DocumentType.FileType on first read of
        /// DefaultFileType and cleared only by Refresh.
        /// </summary>
        private FileType _defaultFileType;

        /// <summary>
        /// Notes cache, null until Notes is first read. AddNote appends to it only when it is
        /// already loaded, so a later first read picks up the saved note from storage.
        /// </summary>
        private NoteList _notes;

        /// <summary>
        /// Geo locations loaded on first read of GeoLocations, and only when the document type has
        /// geo location enabled.
        /// </summary>
        private GeoLocationList _geolocation;

        private string _archivalComment = string.Empty;

        /// <summary>
        /// Display columns built by Load from a query display list passed as the loader tag; it
        /// stays null when no such list was supplied.
        /// </summary>
        private DocumentDisplayItemList _displayItems;

        /// <summary>
        /// Document type ID as it was when loaded or constructed, exposed as
        /// PreviousDocumentTypeID. Load and Refresh reset it to the current DocumentTypeID.
        /// </summary>
        private long _storedDocTypeID;

        /// <summary>
        /// Backing value of LogKeywordChanges; starts true and Refresh sets it back to true.
        /// </summary>
        private bool _logKeywordChanges = true;

        /// <summary>
        /// Backing value of PreviousFileTypeID. Refresh resets it to 0.
        /// </summary>
        private long _storedFileTypeID;

        /// <summary>
        /// Set whenever DocumentDate is assigned. The constructor clears it after its own
        /// assignment, so it only reports dates set later.
        /// </summary>
        private bool _setDocumentDateCalled;

        /// <summary>
        /// The item date before the latest DocumentDate assignment, exposed to subclasses as
        /// PreviousItemDate.
        /// </summary>
        private DateTime? _oldItemDate;

        /// <summary>
        /// Revisions already held by a subclass. HighestVersion and getVersionInformation read it
        /// in preference to the Revisions property.
        /// </summary>
        protected RevisionList _revisions;

        /// <summary>
        /// Cached result of HighestVersion. StampVersion sets it back to null so the next read
        /// recomputes it.
        /// </summary>
        protected long? _highestVer;

        /// <summary>
        /// Cached answer of IsDestroyedByRecordsManagement; null means not yet computed.
        /// getRevision also sets it to false when it builds or finds a revision.
        /// </summary>
        private bool? _isDestroyedByRecordsManagement;

        /// <summary>
        /// Cached answer of IsDestroyedByDocumentRetention, filled the same way as the records
        /// management flag.
        /// </summary>
        private bool? _isDestroyedByDocumentRetention;

        /// <summary>
        /// Same limit that the Name setter and the localized name getters apply as the literal 255
        /// when the data source uses long item names.
        /// </summary>
        private const long LONG_ITEMNAME_LENGTH = 255L;

        /// <summary>
        /// Same limit those members apply as the literal 101 when long item names are off.
        /// </summary>
        private const long SHORT_ITEMNAME_LENGTH = 101L;

        /// <summary>
        /// getRevision throws for any negative ID, so LatestRevision and
        /// DefaultRenditionOfLatestRevision fail if a subclass reports a negative value here.
        /// </summary>
        [ElementField]
        public abstract long LatestRevisionID { get; }

        public abstract bool IsCoreDocument { get; }

        public abstract bool IsCommitted { get; }

        public abstract RevisionList Revisions { get; }

        public abstract bool PagesLoaded { get; }

        public abstract void LinkDocumentByKeyword(Document document);

        public abstract DateTime GetDispositionDate();

        public abstract bool HasRetentionExpired();

        public abstract RetentionType GetRetentionType();

        public abstract RetentionSource GetRetentionSource();

        public abstract bool CheckRetentionExclusion();

        public abstract bool ExcludeFromRetention(string reason);

        public abstract bool RemoveRetentionExclusion();

        public abstract bool MarkDynamicRetentionItemForPurge();

        public abstract bool SetDynamicRetentionStatusToUpdate();

        public abstract bool SetDynamicRetentionExpirationDate(DateTime newdate);

        internal abstract DigitalSignature GetMostRecentCertificateBasedDigitalSignature();

        public abstract DigitalSignatureList GetDigitalSignaturesByType(DigitalSignature.SignatureTypes sigType);

        public abstract void UpdateDigitalSignature(DigitalSignature sig, DigitalSignature.Operation op);

        public abstract void RefreshKeywords();

        /// <summary>
        /// The one-argument internal SetDocumentType overload calls this with removeInvalidKeywords
        /// true.
        /// </summary>
        internal abstract void SetDocumentType(DocumentType docType, bool removeInvalidKeywords);

        internal abstract void RefreshRevisions();

        internal abstract void AddRevision(Revision revision);

        internal abstract void DeleteKeywordsByType(DocumentType otherDocumentType);

        /// <summary>
        /// Called with null by getRevision for a new document, with 1 by
        /// createCertificateOfDestruction, and with a file type ID by
        /// GetRenditionForLatestRevision.
        /// </summary>
        internal abstract Revision CreateRevision(long? fileTypeID);

        public abstract void Save();

        internal abstract bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties, bool notifyListeners);

        internal abstract bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties, bool notifyListeners, bool refreshKeywords);

        public abstract bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties);

        /// <summary>
        /// Builds a new, unsaved document of the given type. Both the stored date and the document
        /// date come from the data source clock, not the local clock.
        /// </summary>
        protected Document(Session session, DocumentType documentType, bool verifyDocumentType)
            : base(session)
        {
            // When verifyDocumentType is false, the guards and the copying of type, group and
            // revision IDs into the row are skipped. session is still dereferenced below, so it
            // must be non-null either way.
            if (verifyDocumentType)
            {
                Guard.VerifyArgumentNotNull(session, "Session");
                Guard.VerifyArgumentNotNull(documentType, "DocumentType");
                base.dataObject.itemtypenum = documentType.ID;
                base.dataObject.itemtypegroupnum = documentType.DocumentTypeGroupID;
                base.dataObject.itrevnum = documentType.RevisionID;
                _storedDocTypeID = documentType.ID;
            }
            _documentType = documentType;
            // One clock reading is used for both dates, so a new document starts with DocumentDate
            // equal to DateStored.
            DateTime dataSourceTime = DataSource.GetDataSourceTime(session.DataSourceName);
            DocumentDate = dataSourceTime;
            // Makes the previous date equal the current one, so a new document shows no date
            // change.
            _oldItemDate = DocumentDate;
            DateStored = dataSourceTime;
            // Flags the row as new and dirty so that a later save inserts it.
            base.dataObject.IsDirty = true;
            base.dataObject.IsNew = true;
            // The DocumentDate setter above set this flag to true. It is cleared here so the
            // constructor's own date does not count as an explicit SetDocumentDate call.
            _setDocumentDateCalled = false;
        }

        /// <summary>
        /// Loads a document by ID, first through DocumentDataAccess and then through
        /// ExternalDocumentQuery. Returns null for IDs of 0 or less, for IDs neither source finds,
        /// and for documents the session may not retrieve.
        /// </summary>
        public static Document FromID(Session session, long id)
        {
            if (id <= 0)
            {
                return null;
            }
            DocumentDataAccess documentDataAccess = new DocumentDataAccess(session);
            Document document = documentDataAccess.GetDocumentByID(id);
            // The object cast forces a reference comparison, so no equality operator defined for
            // the type is used.
            if ((object)document == null)
            {
                ExternalDocumentQuery externalDocumentQuery = new ExternalDocumentQuery(session);
                document = externalDocumentQuery.GetDocumentByID(id);
            }
            // The rights check runs only after a document was found. A denied document is returned
            // as null, the same as a missing one.
            if ((object)document != null && !VerifySessionHasRights(document, session))
            {
                document = null;
            }
            return document;
        }

        /// <summary>
        /// Force-releases a lock on the document with this ID. An unknown ID writes an error entry
        /// and returns false without touching the lock manager.
        /// </summary>
        public static bool TryForceUnlock(Session session, long id, LockTypes lockType)
        {
            DocumentDataAccess documentDataAccess = new DocumentDataAccess(session);
            Document document = documentDataAccess.GetDocumentByID(id);
            if ((object)document == null)
            {
                ErrorViewerWriter.Write(0, string.Format("Invalid DocumentID provided. DocumentID: {0}", id), Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }
            LockableItem lockableItem = new LockableItem(session, document);
            // Either checkout flag selects the checkout lock row. For any other lockType the
            // LockableItem keeps whatever lock type it was constructed with.
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocCheckIn) || Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentCheckOut))
            {
                lockableItem.LockType = LockType.DocCheckout;
            }
            // Unlike tryLock, which builds the LockManager from the session, this one is built
            // through a LockContext.
            LockManager lockManager = new LockManager(new LockContext(session));
            return lockManager.TryForceUnlock(lockableItem, id);
        }

        /// <summary>
        /// Purges the document entirely (PurgeFlags.All), as the callers that name no flags expect.
        /// </summary>
        public static void Purge(Session session, Document document)
        {
            Purge(session, document, PurgeFlags.All);
        }

        /// <summary>
        /// Purges a document after privilege, doc lock and retention checks, in that order. Any
        /// failed check throws before anything is logged or removed.
        /// </summary>
        public static void Purge(Session session, Document document, PurgeFlags flags)
        {
            bool hasDocumentMaintenance = User.AccessPermissionsWithOverrides(session, ClientPrivilege.DocumentMaintenance);
            bool hasApiAdministration = User.AccessPermissionsWithOverrides(session, ClientPrivilege.APIAdministration);
            bool recordsManagementOverridden = ((ISecurityOverride)session).IsRecordsManagementSecurityOverridden();
            // The single & evaluates both privilege lookups. The test passes if the user holds
            // both privileges, or if records management security is overridden for the session.
            if (!(hasDocumentMaintenance & hasApiAdministration) && !recordsManagementOverridden)
            {
                throw new InvalidOperationException("User does not have Document Maintenance and API Administration privileges. This prevents document #(" + document.ID + ") from being purged.");
            }
            // Doc locks are checked for the Purge action. A blocking lock throws through
            // ThrowDocumentLockedException.
            DocumentLockResult documentLockResult = document.IsActionAllowed(DocumentLockActions.Purge);
            if (!documentLockResult.IsAllowed)
            {
                documentLockResult.ThrowDocumentLockedException(document);
            }
            // Retention applies only when no lock was overridden for this purge, the user lacks
            // PurgeRetainedDocuments, retention has not expired and the document is Active. For
            // example, an Active document with unexpired retention and no overrides throws, while
            // the same document in NeedsKeywords status does not.
            if (documentLockResult.OverriddenLocks == DocLockLockTypes.None && !User.AccessPermissions(session, ClientPrivilege.PurgeRetainedDocuments) && !document.HasRetentionExpired() && document.Status == DocumentStatus.Active)
            {
                throw new InvalidOperationException("Document Retention prevents document #(" + document.ID + ") from being purged.");
            }
            // Purging needs the CoreDocument subtype. Any other subclass fails the argument guard.
            CoreDocument coreDocument = document as CoreDocument;
            Guard.VerifyArgumentNotNull(coreDocument, "CoreDocument");
            // With PurgeFlags.None every check above still runs, but no event fires, nothing is
            // logged and nothing is purged.
            if (flags != PurgeFlags.None)
            {
                // The purge event fires before the audit entry is written and before any data is
                // removed.
                EventManager.OnDocumentEvent(session, document, EventManager.DocumentEventType.PurgeDocument, EventManager.DocumentEventFlags.None, null);
                // SuppressLogging skips only the admin audit entry; the purge itself still runs.
                if (!Meldanix.Common.FlagUtility.IsFlagSet(flags, PurgeFlags.SuppressLogging))
                {
                    Audit.LogAdminItem.PurgeAdminLogEntry purgeAdminLogEntry = Audit.AuditEntry.NewEntry<Audit.LogAdminItem.PurgeAdminLogEntry>(session);
                    purgeAdminLogEntry.Document = document;
                    purgeAdminLogEntry.Save();
                }
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(session);
                documentDataAccess.PurgeDocument(coreDocument, flags);
                // After the purge the in-memory object is marked new and dirty, so it no longer
                // matches a stored row.
                document.IsNew = true;
                document.IsDirty = true;
            }
        }

        /// <summary>
        /// Checks whether the session may retrieve the document. If document query security is
        /// overridden, or HandlePage is overridden for this document, every check is skipped and
        /// the answer is true.
        /// </summary>
        public static bool VerifySessionHasRights(Document doc, Session session)
        {
            bool hasRights = true;
            if (!session.Security.IsDocumentQuerySecurityOverridden() && !session.Security.IsDocumentPrivilegeOverridden(doc.ID, DocumentPrivilege.HandlePage))
            {
                // When the session requires documents to be queried before retrieval, a document
                // not yet queried in this session is refused.
                if (session.Security.IsDocumentQueryRequiredForRetrieval() && !session.Security.HasDocumentBeenQueried(doc.ID))
                {
                    hasRights = false;
                }
                if (hasRights)
                {
                    // The document type must be among the types visible to the session, and the
                    // retrieval security keywords on the document must pass.
                    if (DocumentType.GetDocumentTypes(session).Find(doc.DocumentTypeID) == null)
                    {
                        hasRights = false;
                    }
                    else if (!SecurityManager.GetSecurityManager(session).CheckRetrievalSecurityKeywordsOnDocument(doc, true))
                    {
                        hasRights = false;
                    }
                }
            }
            // Any refusal writes an error entry. The message names the document type group
            // whichever check failed.
            if (!hasRights)
            {
                ErrorViewerWriter.Write(0, "Error - User does not have access to the requested document type group.", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return hasRights;
        }

        /// <summary>
        /// Highest version number, cached in _highestVer. It is -1 when the type does not allow
        /// versioning, 0 when no rendition carries a version, and otherwise the largest VersionID.
        /// </summary>
        public long HighestVersion
        {
            get
            {
                if (!_highestVer.HasValue)
                {
                    if (!DocumentType.Options.AllowVersioning)
                    {
                        _highestVer = -1L;
                    }
                    else if (_revisions != null)
                    {
                        Version highestVersion;
                        Revision revisionOfHighestVersion;
                        getVersionInformation(out highestVersion, out revisionOfHighestVersion, null);
                        // getVersionInformation leaves highestVersion null when no rendition has a
                        // VersionID above 0, which maps to 0 here.
                        _highestVer = ((highestVersion != null) ? highestVersion.ID : 0);
                    }
                    else
                    {
                        // Without loaded revisions the value comes straight from the data access
                        // layer by document ID.
                        _highestVer = new DocumentDataAccess(base.Session).GetHighestVersion(ID);
                    }
                }
                return _highestVer.Value;
            }
        }

        [ElementField]
        public override long ID
        {
            get
            {
                return base.dataObject.itemnum;
            }
            internal set
            {
                base.dataObject.itemnum = value;
            }
        }

        /// <summary>
        /// The getter expands real-time values in the stored name and then strips decorations. The
        /// setter truncates to the data source's name length and trims trailing white space.
        /// </summary>
        [ElementField]
        public override string Name
        {
            get
            {
                string itemname = base.dataObject.itemname;
                itemname = AutoNameUtility.ExpandPopulatedRealTimeValues(this, itemname, AutoNameUtility.RegEx.DocRealTimeSymbols);
                return AutoNameUtility.StripDecorations(itemname);
            }
            internal set
            {
                // For example, with short names a 120-character value keeps its first 101
                // characters, and any spaces at the end of those are then trimmed.
                long maxLength = (SystemProperties.GetSystemProperties(base.Session.DataSourceName).LongItemName ? 255 : 101);
                string name = value;
                if (name.Length > maxLength)
                {
                    name = value.Substring(0, (int)maxLength);
                }
                // TrimEnd runs even when no truncation happened, so trailing spaces are never
                // stored through this setter.
                name = name.TrimEnd();
                // AutoNameChanged is raised only for an ordinal change. Assigning the current name
                // again leaves the flag as it was.
                if (!base.dataObject.itemname.Equals(name, StringComparison.Ordinal))
                {
                    base.dataObject.itemname = name;
                    AutoNameChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns the stored name with decorations kept. Real-time date tokens are expanded only
        /// when the type's auto-name string contains one.
        /// </summary>
        public virtual string DecoratedName
        {
            get
            {
                return checkAndExpandRealTimeDateTokens(base.dataObject.itemname, documentName: true);
            }
        }

        /// <summary>
        /// Generates the print title from the type's print-title string, then runs a second pass
        /// that expands real-time symbols with the AppendLiteral option.
        /// </summary>
        public string PrintTitle
        {
            get
            {
                string value = AutoNameUtility.Generate(this, DocumentType.Options.PrintTitle);
                return AutoNameUtility.Generate(this, value, AutoNameUtility.RealTimeSymbolOption.AppendLiteral);
            }
        }

        /// <summary>
        /// When the type has a localized auto-name string, the name is regenerated from it instead
        /// of using the stored name. Digit substitution is applied to either result.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                if (DocumentType.AutoNameStringLocalized != null)
                {
                    string name = AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.AppendLiteral, true, true, true);
                    // Unlike the Name setter, trailing white space is trimmed here only when the
                    // generated name was truncated.
                    long maxLength = (SystemProperties.GetSystemProperties(base.Session.DataSourceName).LongItemName ? 255 : 101);
                    if (name.Length > maxLength)
                    {
                        name = name.Substring(0, (int)maxLength);
                        name = name.TrimEnd();
                    }
                    return DateTimeFormatUtility.PerformDigitSubstitution(name);
                }
                return DateTimeFormatUtility.PerformDigitSubstitution(Name);
            }
        }

        /// <summary>
        /// Same as NameLocalized except that the generator's second flag is false and the fallback
        /// is DecoratedName. IDocument.DecoratedName and the decorated-name display column both use
        /// this value.
        /// </summary>
        public string DecoratedNameLocalized
        {
            get
            {
                if (DocumentType.AutoNameStringLocalized != null)
                {
                    string name = AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.AppendLiteral, false, true, true);
                    long maxLength = (SystemProperties.GetSystemProperties(base.Session.DataSourceName).LongItemName ? 255 : 101);
                    if (name.Length > maxLength)
                    {
                        name = name.Substring(0, (int)maxLength);
                        name = name.TrimEnd();
                    }
                    return DateTimeFormatUtility.PerformDigitSubstitution(name);
                }
                return DateTimeFormatUtility.PerformDigitSubstitution(DecoratedName);
            }
        }

        /// <summary>
        /// Stored as a long in the row. Assigning does not save; callers follow it with Save.
        /// </summary>
        [ElementField]
        public DocumentStatus Status
        {
            get
            {
                return (DocumentStatus)base.dataObject.status;
            }
            set
            {
                base.dataObject.status = (long)value;
            }
        }

        /// <summary>
        /// Resolved from the data source's document type list on first read. The protected setter
        /// replaces the cached type without changing DocumentTypeID in the row.
        /// </summary>
        public DocumentType DocumentType
        {
            get
            {
                if (_documentType == null)
                {
                    _documentType = DocumentType.GetDocumentTypes(base.Session.DataSourceName).Find(DocumentTypeID);
                }
                return _documentType;
            }
            protected internal set
            {
                _documentType = value;
            }
        }

        /// <summary>
        /// A stored revision of 0 reads as 1, so callers never see revision 0 for a document type.
        /// </summary>
        public long DocumentTypeRevisionID
        {
            get
            {
                if (base.dataObject.itrevnum != 0)
                {
                    return base.dataObject.itrevnum;
                }
                return 1L;
            }
            internal set
            {
                base.dataObject.itrevnum = value;
            }
        }

        [ElementField]
        public virtual long DocumentTypeID
        {
            get
            {
                return base.dataObject.itemtypenum;
            }
            protected set
            {
                base.dataObject.itemtypenum = value;
            }
        }

        /// <summary>
        /// In multi-institution data sources (InstitutionLevel above 1) a stored institution of 0
        /// is filled on read from the first Institution system keyword and kept in the row.
        /// Otherwise the stored value is returned unchanged.
        /// </summary>
        [ElementField]
        public override long Institution
        {
            get
            {
                if ((long)SystemProperties.GetSystemProperties(base.Session.DataSourceName).InstitutionLevel > 1L && base.dataObject.institution == 0 && TryGetFirstKeyword(KeywordType.GetSystemKeywordType(base.Session.DataSourceName, SystemKeywordTypes.Institution), out Keyword keyword))
                {
                    base.dataObject.institution = keyword.GetValue<long>();
                }
                return base.dataObject.institution;
            }
            protected set
            {
                base.dataObject.institution = value;
            }
        }

        /// <summary>
        /// Highest revision ID handed out so far. GetNextRevisionID increments and stores it.
        /// </summary>
        public virtual long MaximumRevisionID
        {
            get
            {
                return base.dataObject.maxdocrev;
            }
            protected set
            {
                base.dataObject.maxdocrev = value;
            }
        }

        [ElementField]
        public DateTime DateStored
        {
            get
            {
                return base.dataObject.datestored;
            }
            internal set
            {
                base.dataObject.datestored = value;
            }
        }

        [ElementField]
        public long UserID
        {
            get
            {
                return base.dataObject.usernum;
            }
            internal set
            {
                base.dataObject.usernum = value;
            }
        }

        /// <summary>
        /// The setter saves the old date as PreviousItemDate and marks SetDocumentDateCalled. An
        /// assignment of the same value still counts as a call.
        /// </summary>
        [ElementField]
        public DateTime DocumentDate
        {
            get
            {
                return base.dataObject.itemdate;
            }
            set
            {
                _oldItemDate = base.dataObject.itemdate;
                base.dataObject.itemdate = value;
                _setDocumentDateCalled = true;
            }
        }

        public string ArchivalComment
        {
            get
            {
                return _archivalComment;
            }
            internal set
            {
                _archivalComment = value;
            }
        }

        /// <summary>
        /// Reads DocumentType on first use, so it returns null if the document type cannot be
        /// resolved.
        /// </summary>
        public FileType DefaultFileType
        {
            get
            {
                if (_defaultFileType == null)
                {
                    _defaultFileType = DocumentType.FileType;
                }
                return _defaultFileType;
            }
        }

        /// <summary>
        /// Explicit interface members below forward to the public members and convert to interface
        /// types.
        /// </summary>
        IFileType IDocument.DefaultFileType => DefaultFileType;

        /// <summary>
        /// Set by the Name setter when the stored name actually changes. Nothing in this class
        /// clears it, so AutoName reports any name change since the object was built.
        /// </summary>
        public bool AutoNameChanged { get; protected set; }

        public long BatchID
        {
            get
            {
                return base.dataObject.batchnum;
            }
            internal set
            {
                base.dataObject.batchnum = value;
            }
        }

        public long DocumentTypeGroupID
        {
            get
            {
                return base.dataObject.itemtypegroupnum;
            }
            internal set
            {
                base.dataObject.itemtypegroupnum = value;
            }
        }

        public string DocumentTraceNumber
        {
            get
            {
                return base.dataObject.doctracenumber;
            }
            set
            {
                base.dataObject.doctracenumber = value;
            }
        }

        /// <summary>
        /// Null until Load receives a query display list.
        /// </summary>
        public virtual DocumentDisplayItemList DisplayItems => _displayItems;

        IEnumerable<IDocumentDisplayItem> IDocument.DisplayItems => DisplayItems.Cast<IDocumentDisplayItem>();

        public virtual bool LoadMinimalRevisionInformation { get; set; }

        /// <summary>
        /// Wraps Revisions in a converter that presents each Revision as IRevision.
        /// </summary>
        ICoreObjectList<IRevision> IDocument.Revisions
        {
            get
            {
                RevisionList revisions = Revisions;
                return new CoreObjectListConverter<IRevision, Revision>((Revision o) => o, revisions);
            }
        }

        /// <summary>
        /// Null when the type does not allow versioning. Otherwise it lists one Version for each
        /// rendition with a VersionID above 0 across all revisions, sorted by ID and read-only.
        /// </summary>
        public VersionList Versions
        {
            get
            {
                VersionList result = null;
                if (DocumentType.Options.AllowVersioning)
                {
                    result = new VersionList();
                    foreach (Revision revision in Revisions)
                    {
                        foreach (Rendition rendition in revision.Renditions)
                        {
                            if (rendition.VersionID > 0)
                            {
                                result.Add(new Version(rendition));
                            }
                        }
                    }
                    result.SortByID();
                    result.MakeReadOnly();
                }
                return result;
            }
        }

        /// <summary>
        /// Looks the latest revision up through getRevision, so it gains getRevision's handling of
        /// new and destroyed documents.
        /// </summary>
        public virtual Revision LatestRevision => getRevision(LatestRevisionID);

        IRevision IDocument.LatestRevision => LatestRevision;

        /// <summary>
        /// The allowed-revision member returns the same latest revision; no privilege filter is
        /// applied here.
        /// </summary>
        IRevision IDocument.LatestAllowedRevision => LatestRevision;

        /// <summary>
        /// Calls getRevision(0) with the versioned-document privilege checks suspended. For a
        /// destroyed document without revision 0 this builds the certificate-of-destruction
        /// revision.
        /// </summary>
        internal void CheckForCertificateOfDestruction()
        {
            ISecurityOverride security = base.Session.Security;
            List<DocumentPrivilege> list = new List<DocumentPrivilege>();
            list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
            list.Add(DocumentPrivilege.ViewVersionedDoc);
            // The override is disposed in finally, so the suspended checks end even if getRevision
            // throws.
            IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
            try
            {
                getRevision(0L);
            }
            finally
            {
                if (securityOverride != null)
                {
                    securityOverride.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds a revision by ID. Negative IDs throw. A missing ID gives a fresh revision on a new
        /// document, revision 0 or a certificate-of-destruction placeholder on a destroyed one, and
        /// an ArgumentException otherwise.
        /// </summary>
        private Revision getRevision(long id)
        {
            if (id < 0)
            {
                throw new InvalidOperationException("There is no viewable revision.");
            }
            Revision revision = Revisions[id];
            if (revision == null)
            {
                if (base.dataObject.IsNew)
                {
                    // A new document has no stored revisions, so an empty one is created, and both
                    // destruction flags are fixed at false without a lookup.
                    revision = CreateRevision(null);
                    _isDestroyedByRecordsManagement = false;
                    _isDestroyedByDocumentRetention = false;
                }
                else if (IsDestroyedByRecordsManagement || IsDestroyedByDocumentRetention)
                {
                    if (id > 0)
                    {
                        revision = Revisions[0L];
                    }
                    if (revision == null)
                    {
                        revision = createCertificateOfDestruction();
                    }
                }
                else
                {
                    ArgumentException ex = new ArgumentException("The revision id " + id + " was not found for document id " + ID + ".", "id");
                    throw ex;
                }
            }
            else
            {
                // Finding a real revision implies the document was not destroyed, so unset
                // destruction caches default to false.
                if (!_isDestroyedByRecordsManagement.HasValue)
                {
                    _isDestroyedByRecordsManagement = false;
                }
                if (!_isDestroyedByDocumentRetention.HasValue)
                {
                    _isDestroyedByDocumentRetention = false;
                }
            }
            return revision;
        }

        /// <summary>
        /// The revision holding the highest-numbered version, or null when versioning is off or
        /// nothing is versioned.
        /// </summary>
        public Revision RevisionOfHighestVersion
        {
            get
            {
                Version highestVersion;
                Revision revisionOfHighestVersion = null;
                if (DocumentType.Options.AllowVersioning)
                {
                    getVersionInformation(out highestVersion, out revisionOfHighestVersion, null);
                }
                return revisionOfHighestVersion;
            }
        }

        /// <summary>
        /// The highest version as a Version object, or null in the same cases.
        /// </summary>
        public Version LatestVersion
        {
            get
            {
                Version highestVersion = null;
                if (DocumentType.Options.AllowVersioning)
                {
                    Revision revisionOfHighestVersion;
                    getVersionInformation(out highestVersion, out revisionOfHighestVersion, null);
                }
                return highestVersion;
            }
        }

        /// <summary>
        /// Loaded through Note.GetNotes on first read and made read-only. AddNote and RemoveNote
        /// open a writable context to change it.
        /// </summary>
        public NoteList Notes
        {
            get
            {
                if (_notes == null)
                {
                    _notes = Note.GetNotes(this);
                    _notes.MakeReadOnly();
                }
                return _notes;
            }
        }

        ICoreObjectList<INote> IDocument.Notes
        {
            get
            {
                NoteList notes = Notes;
                return new CoreObjectListConverter<INote, Note>((Note o) => o, notes);
            }
        }

        /// <summary>
        /// Null when the document type has geo location disabled, even if the cache was filled
        /// earlier.
        /// </summary>
        public GeoLocationList GeoLocations
        {
            get
            {
                if (!DocumentType.GeoLocationEnabled)
                {
                    return null;
                }
                if (_geolocation == null)
                {
                    _geolocation = GeoLocation.GetGeoLocationFromDocID(base.Session.DataSourceName, ID);
                }
                return _geolocation;
            }
        }

        /// <summary>
        /// Write-only; Undelete sets it to 0 when the document leaves the trash.
        /// </summary>
        internal long DeleteUserID
        {
            set
            {
                base.dataObject.deleteusernum = value;
            }
        }

        /// <summary>
        /// Read straight from the row; subclasses may override it.
        /// </summary>
        internal virtual long SecurityValue => base.dataObject.securityvalue;

        /// <summary>
        /// The document type ID from when the document was loaded or constructed, for comparing
        /// with the current DocumentTypeID.
        /// </summary>
        internal long PreviousDocumentTypeID
        {
            get
            {
                return _storedDocTypeID;
            }
            set
            {
                _storedDocTypeID = value;
            }
        }

        /// <summary>
        /// Set by callers; Refresh resets it to 0.
        /// </summary>
        internal long PreviousFileTypeID
        {
            get
            {
                return _storedFileTypeID;
            }
            set
            {
                _storedFileTypeID = value;
            }
        }

        /// <summary>
        /// Asks the data access layer for redacted documents related to this document's ID.
        /// </summary>
        public DocumentList GetRelatedRedactedDocuments()
        {
            return new DocumentDataAccess(base.Session).GetRelatedRedactedDocuments(ID);
        }

        internal DocumentPageList GetAllPagesForPurge()
        {
            return new DocumentDataAccess(base.Session).GetAllPagesForPurge(this);
        }

        /// <summary>
        /// Saves the note against this document after a doc lock check for AddNote. The note is
        /// stamped with the session user and this document's ID before saving.
        /// </summary>
        public Document AddNote(Note note)
        {
            Guard.VerifyArgumentNotNull(note, "note");
            ThrowIfActionNotAllowed(DocumentLockActions.AddNote);
            note.UserInfo = CachedUserInfoProvider.GetCachedUserInfo(base.Session.DataSourceName).Find(base.Session.User.ID);
            note.DocumentID = ID;
            note.Save(this);
            // Only an already loaded cache is updated. An unloaded cache will read the saved note
            // from storage on first access.
            if (_notes != null)
            {
                using (_notes.WritableContext())
                {
                    _notes.Add(note);
                }
            }
            return this;
        }

        /// <summary>
        /// Deletes the note after a doc lock check for RemoveNote. The note is located by ID among
        /// this document's notes, so a different instance with the same ID works.
        /// </summary>
        public Document RemoveNote(Note note)
        {
            Guard.VerifyArgumentNotNull(note, "note");
            ThrowIfActionNotAllowed(DocumentLockActions.RemoveNote);
            Note note2 = Notes.Find(note.ID);
            if (note2 == null)
            {
                // Falls back to the secured note lookup for notes the plain list does not hold. An
                // ID found in neither list throws an ArgumentException.
                note2 = Note.GetNotes(this, secure: true).Find(note.ID);
                if (note2 == null)
                {
                    throw new ArgumentException("Note #" + note.ID + " not present on this document");
                }
            }
            note2.Delete(this);
            // _notes is loaded at this point because Notes was read above.
            using (_notes.WritableContext())
            {
                _notes.Remove(note2);
            }
            return this;
        }

        IDocument IDocument.RemoveNote(INote note)
        {
            return RemoveNote((Note)note);
        }

        IDocument IDocument.AddNote(INote note)
        {
            return AddNote((Note)note);
        }

        /// <summary>
        /// Saves every cached note. Nothing is checked or saved when the cache is unloaded or
        /// empty.
        /// </summary>
        public Document StoreNotes()
        {
            if (_notes != null && _notes.Count > 0)
            {
                ThrowIfActionNotAllowed(DocumentLockActions.UpdateNote);
                EnumerableUtils.Action(_notes, delegate (Note note)
                {
                    note.Save(this);
                });
            }
            return this;
        }

        /// <summary>
        /// Sets or clears the rescan mark on one page (zero-based pageID) of the default rendition
        /// of the latest revision and writes an audit entry unless canUndo is true. The document
        /// status is updated first.
        /// </summary>
        public void SetPageRescanInfo(int pageID, long scanQueueID, bool needsRescan, bool canUndo)
        {
            ThrowIfActionNotAllowed(DocumentLockActions.SetRescan);
            if (needsRescan)
            {
                // Marking a page moves the document to the matching rescan status through the
                // batch-dependent status update.
                UpdateStatusForDocumentsMarkedRescanOrAdd();
            }
            else if (Batch.BatchScan.FromID(base.Session, BatchID).ScanQueue.CustomScanProcess)
            {
                if (Status == DocumentStatus.NeedsRescan)
                {
                    Status = DocumentStatus.Active;
                }
                else if (Status == DocumentStatus.NeedsRescanUnidentified)
                {
                    Status = DocumentStatus.NeedsKeywords;
                }
                Save();
            }
            ISecurityOverride security = base.Session.Security;
            List<DocumentPrivilege> list = new List<DocumentPrivilege>();
            list.Add(DocumentPrivilege.ViewVersionedDoc);
            list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
            // The versioned-document privilege checks are suspended so the latest revision's pages
            // can be read whatever the user's versioning rights.
            IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
            try
            {
                // An out-of-range page index returns silently, after the status change above has
                // already been saved.
                if (pageID <= -1 || DefaultRenditionOfLatestRevision.Pages.Count <= pageID)
                {
                    return;
                }
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                DocumentPage documentPageForRendition = documentDataAccess.GetDocumentPageForRendition(DefaultRenditionOfLatestRevision, pageID);
                documentPageForRendition.NeedsRescan = needsRescan;
                documentDataAccess.SaveDocumentPage(documentPageForRendition as CoreDocumentPage);
                // canUndo skips only the audit entry; the page mark is already saved.
                if (canUndo)
                {
                    return;
                }
                if (needsRescan)
                {
                    DocModMarkedPageRescan docModMarkedPageRescan = Audit.AuditEntry.NewEntry<DocModMarkedPageRescan>(base.Session);
                    docModMarkedPageRescan.Document = this;
                    // Audit entries number pages from 1, so pageID 0 is logged as page 1.
                    docModMarkedPageRescan.PageID = pageID + 1;
                    docModMarkedPageRescan.ScanQueueID = scanQueueID;
                    docModMarkedPageRescan.Save();
                }
                else
                {
                    DocModUnMarkedPageRescan docModUnMarkedPageRescan = Audit.AuditEntry.NewEntry<DocModUnMarkedPageRescan>(base.Session);
                    docModUnMarkedPageRescan.Document = this;
                    docModUnMarkedPageRescan.PageID = pageID + 1;
                    docModUnMarkedPageRescan.Save();
                }
            }
            finally
            {
                if (securityOverride != null)
                {
                    securityOverride.Dispose();
                }
            }
        }

        /// <summary>
        /// Marks or clears the rescan flag on every page. Only marking changes the status, and only
        /// marking with canUndo false writes an audit entry.
        /// </summary>
        public void MarkDocumentForRescan(long scanQueueID, bool needsRescan, bool canUndo)
        {
            if (needsRescan)
            {
                UpdateStatusForDocumentsMarkedRescanOrAdd();
            }
            UpdatePageRescanMarks(needsRescan);
            if (needsRescan && !canUndo)
            {
                DocModMarkedDocumentRescan docModMarkedDocumentRescan = Audit.AuditEntry.NewEntry<DocModMarkedDocumentRescan>(base.Session);
                docModMarkedDocumentRescan.Document = this;
                docModMarkedDocumentRescan.ScanQueueID = scanQueueID;
                docModMarkedDocumentRescan.Save();
            }
        }

        /// <summary>
        /// Sets NeedsRescan on each page of the default rendition of the latest revision to the
        /// same value, saving each page one by one.
        /// </summary>
        public void UpdatePageRescanMarks(bool needsRescan)
        {
            DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
            ISecurityOverride security = base.Session.Security;
            List<DocumentPrivilege> list = new List<DocumentPrivilege>();
            list.Add(DocumentPrivilege.ViewVersionedDoc);
            list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
            IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
            try
            {
                foreach (DocumentPage page in DefaultRenditionOfLatestRevision.Pages)
                {
                    DocumentPage documentPageForRendition = documentDataAccess.GetDocumentPageForRendition(DefaultRenditionOfLatestRevision, page.Page);
                    documentPageForRendition.NeedsRescan = needsRescan;
                    documentDataAccess.SaveDocumentPage(documentPageForRendition as CoreDocumentPage);
                }
            }
            finally
            {
                if (securityOverride != null)
                {
                    securityOverride.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the rescan, add-after and add-before marks on every page and logs one unmark
        /// entry for each mark found. Returns true if any page was marked for rescan.
        /// </summary>
        public bool RemoveRescanAndAddPageFlagFromDocument()
        {
            bool result = false;
            DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
            ISecurityOverride security = base.Session.Security;
            List<DocumentPrivilege> list = new List<DocumentPrivilege>();
            list.Add(DocumentPrivilege.ViewVersionedDoc);
            list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
            IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
            try
            {
                foreach (DocumentPage page in DefaultRenditionOfLatestRevision.Pages)
                {
                    DocumentPage documentPageForRendition = documentDataAccess.GetDocumentPageForRendition(DefaultRenditionOfLatestRevision, page.Page);
                    // A page marked for rescan logs only the rescan unmark; its add-page marks are
                    // cleared below without their own entries.
                    if (documentPageForRendition.NeedsRescan)
                    {
                        DocModUnMarkedPageRescan docModUnMarkedPageRescan = Audit.AuditEntry.NewEntry<DocModUnMarkedPageRescan>(base.Session);
                        docModUnMarkedPageRescan.Document = this;
                        docModUnMarkedPageRescan.PageID = documentPageForRendition.Page + 1;
                        docModUnMarkedPageRescan.Save();
                    }
                    else
                    {
                        if (documentPageForRendition.AddPagesAfter)
                        {
                            DocModUnMarkedForAdditionalPagesAfter docModUnMarkedForAdditionalPagesAfter = Audit.AuditEntry.NewEntry<DocModUnMarkedForAdditionalPagesAfter>(base.Session);
                            docModUnMarkedForAdditionalPagesAfter.Document = this;
                            docModUnMarkedForAdditionalPagesAfter.PageID = documentPageForRendition.Page + 1;
                            docModUnMarkedForAdditionalPagesAfter.Save();
                        }
                        if (documentPageForRendition.AddPagesBefore)
                        {
                            DocModUnMarkedForAdditionalPagesBefore docModUnMarkedForAdditionalPagesBefore = Audit.AuditEntry.NewEntry<DocModUnMarkedForAdditionalPagesBefore>(base.Session);
                            docModUnMarkedForAdditionalPagesBefore.Document = this;
                            docModUnMarkedForAdditionalPagesBefore.PageID = documentPageForRendition.Page + 1;
                            docModUnMarkedForAdditionalPagesBefore.Save();
                        }
                    }
                    // result latches: once any page needed rescan it stays true for the remaining
                    // pages.
                    if (result || documentPageForRendition.NeedsRescan)
                    {
                        result = true;
                    }
                    // Every page is saved, whether or not it carried a mark.
                    documentPageForRendition.NeedsRescan = false;
                    documentPageForRendition.AddPagesAfter = false;
                    documentPageForRendition.AddPagesBefore = false;
                    documentDataAccess.SaveDocumentPage(documentPageForRendition as CoreDocumentPage);
                }
            }
            finally
            {
                if (securityOverride != null)
                {
                    securityOverride.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the add-before and add-after marks of one page (zero-based). Returns true only when
        /// a mark is newly set to true, and writes one audit entry for each such mark.
        /// </summary>
        public bool MarkToAddPages(int pageID, bool addBefore, bool addAfter, bool log)
        {
            bool result = false;
            ISecurityOverride security = base.Session.Security;
            List<DocumentPrivilege> list = new List<DocumentPrivilege>();
            list.Add(DocumentPrivilege.ViewVersionedDoc);
            list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
            IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
            try
            {
                if (pageID > -1 && DefaultRenditionOfLatestRevision.Pages.Count > pageID)
                {
                    DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                    DocumentPage documentPageForRendition = documentDataAccess.GetDocumentPageForRendition(DefaultRenditionOfLatestRevision, pageID);
                    // Nothing is changed unless log is true and the requested value differs from
                    // the stored one. For example, with log false the page is left as it is.
                    if (log && documentPageForRendition.AddPagesBefore != addBefore)
                    {
                        documentPageForRendition.AddPagesBefore = addBefore;
                        documentDataAccess.SaveDocumentPage(documentPageForRendition as CoreDocumentPage);
                        // Clearing a mark saves the page but neither logs nor sets result.
                        if (documentPageForRendition.AddPagesBefore)
                        {
                            result = true;
                            DocModMarkedForAdditionalPages docModMarkedForAdditionalPages = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocModMarkedForAdditionalPages>(base.Session);
                            docModMarkedForAdditionalPages.Document = this;
                            docModMarkedForAdditionalPages.PageID = pageID + 1;
                            docModMarkedForAdditionalPages.MarkedBefore = true;
                            docModMarkedForAdditionalPages.Save();
                        }
                    }
                    // The add-after mark is handled the same way, through early returns instead of
                    // a nested if.
                    if (!log || documentPageForRendition.AddPagesAfter == addAfter)
                    {
                        return result;
                    }
                    documentPageForRendition.AddPagesAfter = addAfter;
                    documentDataAccess.SaveDocumentPage(documentPageForRendition as CoreDocumentPage);
                    if (!documentPageForRendition.AddPagesAfter)
                    {
                        return result;
                    }
                    result = true;
                    DocModMarkedForAdditionalPages docModMarkedForAdditionalPages2 = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocModMarkedForAdditionalPages>(base.Session);
                    docModMarkedForAdditionalPages2.Document = this;
                    docModMarkedForAdditionalPages2.PageID = pageID + 1;
                    docModMarkedForAdditionalPages2.MarkedBefore = false;
                    docModMarkedForAdditionalPages2.Save();
                    return result;
                }
                return result;
            }
            finally
            {
                if (securityOverride != null)
                {
                    securityOverride.Dispose();
                }
            }
        }

        /// <summary>
        /// Applies add-page marks across all pages of the default rendition of the latest revision.
        /// Keys are zero-based page indexes, and values are AddPages flag bits.
        /// </summary>
        public bool UpdateDocumentAddPageLocations(IDictionary<long, long> pageUpdates, bool log, bool unmarkMissingPages = true)
        {
            bool result = false;
            DocumentPageList pages = DefaultRenditionOfLatestRevision.Pages;
            for (int i = 0; i < pages.Count; i++)
            {
                if (pageUpdates.ContainsKey((long)i))
                {
                    // MarkToAddPages stands left of || so it runs for every page even after result
                    // is true.
                    result = (MarkToAddPages(i, Meldanix.Common.FlagUtility.IsFlagSet(pageUpdates[(long)i], AddPages.AddPagesBefore), Meldanix.Common.FlagUtility.IsFlagSet(pageUpdates[(long)i], AddPages.AddPagesAfter), log) || result);
                }
                else if (unmarkMissingPages)
                {
                    result = (MarkToAddPages(i, addBefore: false, addAfter: false, log) || result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same as UpdateStatusForDocumentsMarkedRescanOrAdd.
        /// </summary>
        public void UpdateDocStatusForAddingPages()
        {
            UpdateStatusForDocumentsMarkedRescanOrAdd();
        }

        /// <summary>
        /// Picks the status transition from the status of the document's batch. Nothing changes for
        /// batches whose processing is complete, with or without errors.
        /// </summary>
        public void UpdateStatusForDocumentsMarkedRescanOrAdd()
        {
            Batch.BatchScan batchScan = Batch.BatchScan.FromID(base.Session, BatchID);
            if (batchScan.Status != BatchStatus.Processing_Complete && batchScan.Status != BatchStatus.Processing_Complete_Errors)
            {
                if (batchScan.Status == BatchStatus.Manager_Open)
                {
                    updateManagerStatusForDocumentsMarkedRescanOrAdd();
                }
                else if (batchScan.Status == BatchStatus.ReIndex_Open || batchScan.Status == BatchStatus.ReIndex_Closed)
                {
                    updateReIndexStatusForDocumentsMarkedRescanOrAdd();
                }
                else if ((long)batchScan.Status == -2)
                {
                    updateCustomBatchForDocumentsMarkedRescan();
                }
                else
                {
                    updateDefaultForDocumentsMarkedRescan();
                }
            }
        }

        /// <summary>
        /// Both attention statuses go back to Active, and their unidentified forms go back to
        /// NeedsKeywords. The document is saved even when no case matched.
        /// </summary>
        private void updateDefaultForDocumentsMarkedRescan()
        {
            switch (Status)
            {
                case DocumentStatus.NeedsAttention:
                case DocumentStatus.NeedsManagerAttention:
                    Status = DocumentStatus.Active;
                    break;
                case DocumentStatus.NeedsAttentionUnidentified:
                case DocumentStatus.NeedsManagerAttentionUnidentified:
                    Status = DocumentStatus.NeedsKeywords;
                    break;
            }
            Save();
        }

        /// <summary>
        /// Only manager-attention statuses are reverted; the document is saved in every case.
        /// </summary>
        private void updateManagerStatusForDocumentsMarkedRescanOrAdd()
        {
            switch (Status)
            {
                case DocumentStatus.NeedsManagerAttention:
                    Status = DocumentStatus.Active;
                    break;
                case DocumentStatus.NeedsManagerAttentionUnidentified:
                    Status = DocumentStatus.NeedsKeywords;
                    break;
            }
            Save();
        }

        /// <summary>
        /// Only plain attention statuses are reverted; the document is saved in every case.
        /// </summary>
        private void updateReIndexStatusForDocumentsMarkedRescanOrAdd()
        {
            switch (Status)
            {
                case DocumentStatus.NeedsAttention:
                    Status = DocumentStatus.Active;
                    break;
                case DocumentStatus.NeedsAttentionUnidentified:
                    Status = DocumentStatus.NeedsKeywords;
                    break;
            }
            Save();
        }

        /// <summary>
        /// Unidentified statuses and NeedsKeywords become NeedsRescanUnidentified, and every other
        /// status becomes NeedsRescan.
        /// </summary>
        private void updateCustomBatchForDocumentsMarkedRescan()
        {
            switch (Status)
            {
                case DocumentStatus.NeedsKeywords:
                case DocumentStatus.NeedsAttentionUnidentified:
                case DocumentStatus.NeedsRescanUnidentified:
                case DocumentStatus.NeedsManagerAttentionUnidentified:
                    Status = DocumentStatus.NeedsRescanUnidentified;
                    break;
                default:
                    Status = DocumentStatus.NeedsRescan;
                    break;
            }
            Save();
        }

        public void MarkDocumentNeedsAttentionUnidentified()
        {
            Status = DocumentStatus.NeedsAttentionUnidentified;
            Save();
        }

        public void MarkDocumentNeedsAttention()
        {
            Status = DocumentStatus.NeedsAttention;
            Save();
        }

        /// <summary>
        /// A document still lacking keywords (NeedsKeywords or either unidentified attention
        /// status) gets NeedsManagerAttentionUnidentified; any other becomes NeedsManagerAttention.
        /// Saved at once, and audited unless canUndo.
        /// </summary>
        public void MarkDocumentNeedsManagerAttention(long scanQueueID, bool canUndo)
        {
            if (Status == DocumentStatus.NeedsKeywords || Status == DocumentStatus.NeedsAttentionUnidentified || Status == DocumentStatus.NeedsManagerAttentionUnidentified)
            {
                Status = DocumentStatus.NeedsManagerAttentionUnidentified;
            }
            else
            {
                Status = DocumentStatus.NeedsManagerAttention;
            }
            Save();
            if (!canUndo)
            {
                // The entry is saved through a transaction log list against the session's data
                // source, not through the entry's own Save.
                TransactionLogAuditEntryList transactionLogAuditEntryList = new TransactionLogAuditEntryList();
                DocModMarkedForManagerReview docModMarkedForManagerReview = Audit.AuditEntry.NewEntry<DocModMarkedForManagerReview>(base.Session);
                docModMarkedForManagerReview.Document = this;
                docModMarkedForManagerReview.ScanQueueID = scanQueueID;
                transactionLogAuditEntryList.Add(docModMarkedForManagerReview);
                transactionLogAuditEntryList.Save(base.Session.DataSourceName);
            }
        }

        /// <summary>
        /// Restores a status remembered by the caller and saves.
        /// </summary>
        public void ResetDocumentNeedsAttentionStatus(DocumentStatus previousStatus)
        {
            Status = previousStatus;
            Save();
        }

        /// <summary>
        /// Looks the overlay up by type, type revision and institution; the type's
        /// RevisableByInstitution option decides whether institution is used.
        /// </summary>
        public OverlayItem GetOverlayItem()
        {
            return OverlayItem.GetOverlayItem(base.Session.DataSourceName, DocumentTypeID, DocumentTypeRevisionID, Institution, DocumentType.Options.RevisableByInstitution);
        }

        /// <summary>
        /// Drops cached type, notes, comment, file type and date tracking, then replaces the row
        /// with a fresh copy from storage. PreviousDocumentTypeID becomes the reloaded type ID.
        /// </summary>
        public virtual void Refresh()
        {
            _documentType = null;
            _notes = null;
            _archivalComment = string.Empty;
            _defaultFileType = null;
            _setDocumentDateCalled = false;
            _storedDocTypeID = 0L;
            _logKeywordChanges = true;
            _storedFileTypeID = 0L;
            _oldItemDate = null;
            DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
            base.dataObject = documentDataAccess.Refresh(base.dataObject);
            PreviousDocumentTypeID = DocumentTypeID;
        }

        public void RefreshNotes()
        {
            _notes = null;
        }

        /// <summary>
        /// Replaces the backing row without clearing any cache.
        /// </summary>
        internal void SetItemData(itemdata itemdata)
        {
            base.dataObject = itemdata;
        }

        /// <summary>
        /// Stamps a rendition as the next version. It needs versioning on the type and
        /// CreateVersions rights (unless overridden), and the rendition must lie on a later
        /// revision than any earlier version. Its revision must carry no stamped rendition yet.
        /// </summary>
        public void StampVersion(Rendition rendition, bool overridePrivileges, string releaseName, DateTime? releaseDate = null, long? userID = null)
        {
            Guard.VerifyArgumentNotNull(DocumentType, "DocumentType");
            if (!DocumentType.Options.AllowVersioning)
            {
                throw new InvalidOperationException("This document does not allow versioning");
            }
            if (GetVersioningPrivilegeLevel() < VersionPrivilegeLevel.CreateVersions && !overridePrivileges)
            {
                throw new InvalidOperationException("Insufficient privileges to stamp a version");
            }
            Version highestVersion;
            Revision revisionOfHighestVersion;
            getVersionInformation(out highestVersion, out revisionOfHighestVersion, null);
            // For example, if version 2 sits on revision 5, stamping a rendition of revision 5 or
            // lower throws, while revision 7 passes. With no versions yet, any revision passes.
            if (((revisionOfHighestVersion == null) ? 0 : revisionOfHighestVersion.ID) >= rendition.RevisionID && ((highestVersion != null) ? highestVersion.ID : 0) > 0)
            {
                throw new InvalidOperationException("The new version must be a higher revision than any previous version");
            }
            foreach (Rendition rendition2 in rendition.Revision.Renditions)
            {
                if (rendition2.VersionID > 0)
                {
                    throw new InvalidOperationException("The Rendition's Revision already has a stamped Version.");
                }
            }
            // Null release name, date and user default to empty text, the data source time and the
            // session user.
            rendition.ReleaseName = (releaseName ?? string.Empty);
            rendition.ReleaseDate = (releaseDate ?? DataSource.GetDataSourceTime(base.Session.DataSourceName));
            rendition.ReleaseUserID = (userID ?? base.Session.User.ID);
            // Continuing the example, the new rendition receives VersionID 3.
            rendition.VersionID = ((highestVersion != null) ? highestVersion.ID : 0) + 1;
            new DocumentDataAccess(base.Session).SaveRenditionNoPages(this, rendition);
            // Clears the cached HighestVersion so the new version is seen on the next read.
            _highestVer = null;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Maps type privileges to a level. ViewVersionedDoc with CreateVersions gives
        /// CreateVersions, ViewVersionedDoc alone gives ViewAnyRevision, and
        /// PurgeRevisionOfVersionDocument without ViewVersionedDoc gives ViewAnyVersion. Anything
        /// else gives ViewLatestVersionOnly.
        /// </summary>
        public VersionPrivilegeLevel GetVersioningPrivilegeLevel()
        {
            VersionPrivilegeLevel versionPrivilegeLevel = VersionPrivilegeLevel.ViewLatestVersionOnly;
            bool documentTypePrivilegesUnorrided = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.CreateVersions, DocumentTypeID);
            bool documentTypePrivilegesUnorrided2 = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.ViewVersionedDoc, DocumentTypeID);
            bool documentTypePrivilegesUnorrided3 = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.PurgeRevisionOfVersionDocument, DocumentTypeID);
            if (documentTypePrivilegesUnorrided2)
            {
                if (documentTypePrivilegesUnorrided)
                {
                    versionPrivilegeLevel = VersionPrivilegeLevel.CreateVersions;
                }
                else
                {
                    versionPrivilegeLevel = VersionPrivilegeLevel.ViewAnyRevision;
                }
            }
            else if (documentTypePrivilegesUnorrided3)
            {
                versionPrivilegeLevel = VersionPrivilegeLevel.ViewAnyVersion;
            }
            // An overridden HandlePage privilege raises the level to at least ViewAnyRevision and
            // never lowers CreateVersions.
            if (base.Session.Security.IsDocumentPrivilegeOverridden(ID, DocumentPrivilege.HandlePage))
            {
                versionPrivilegeLevel = ((versionPrivilegeLevel < VersionPrivilegeLevel.ViewAnyRevision) ? VersionPrivilegeLevel.ViewAnyRevision : versionPrivilegeLevel);
            }
            return versionPrivilegeLevel;
        }

        /// <summary>
        /// Returns every level the user holds as VersionPrivilegeLevelFlag bits. For example, Purge
        /// and ViewVersionedDoc without CreateVersions give 1 | 2 = 3.
        /// </summary>
        public long GetAllUserVersioningPrivilegeLevels()
        {
            bool documentTypePrivilegesUnorrided = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.PurgeRevisionOfVersionDocument, DocumentTypeID);
            bool documentTypePrivilegesUnorrided2 = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.ViewVersionedDoc, DocumentTypeID);
            bool documentTypePrivilegesUnorrided3 = User.GetDocumentTypePrivileges(base.Session, DocumentPrivilege.CreateVersions, DocumentTypeID);
            VersionPrivilegeLevelFlag versionPrivilegeLevelFlag = VersionPrivilegeLevelFlag.ViewLatestVersionOnly;
            if (documentTypePrivilegesUnorrided)
            {
                versionPrivilegeLevelFlag = (VersionPrivilegeLevelFlag)Meldanix.Common.FlagUtility.SetFlag(versionPrivilegeLevelFlag, VersionPrivilegeLevelFlag.ViewAnyVersion, set: true);
            }
            if (documentTypePrivilegesUnorrided2)
            {
                versionPrivilegeLevelFlag = (VersionPrivilegeLevelFlag)Meldanix.Common.FlagUtility.SetFlag(versionPrivilegeLevelFlag, VersionPrivilegeLevelFlag.ViewAnyRevision, set: true);
            }
            // CreateVersions counts only together with ViewVersionedDoc, as in
            // GetVersioningPrivilegeLevel.
            if (documentTypePrivilegesUnorrided3 && documentTypePrivilegesUnorrided2)
            {
                versionPrivilegeLevelFlag = (VersionPrivilegeLevelFlag)Meldanix.Common.FlagUtility.SetFlag(versionPrivilegeLevelFlag, VersionPrivilegeLevelFlag.CreateVersions, set: true);
            }
            if (base.Session.Security.IsDocumentPrivilegeOverridden(ID, DocumentPrivilege.HandlePage))
            {
                versionPrivilegeLevelFlag = (VersionPrivilegeLevelFlag)Meldanix.Common.FlagUtility.SetFlag(versionPrivilegeLevelFlag, VersionPrivilegeLevelFlag.ViewAnyVersion, set: true);
                versionPrivilegeLevelFlag = (VersionPrivilegeLevelFlag)Meldanix.Common.FlagUtility.SetFlag(versionPrivilegeLevelFlag, VersionPrivilegeLevelFlag.ViewAnyRevision, set: true);
            }
            return (long)versionPrivilegeLevelFlag;
        }

        /// <summary>
        /// Lists the renditions the user may see. The list is empty when the user group's
        /// overridable privileges lack HandlePage.
        /// </summary>
        public RenditionList GetRenditions()
        {
            RenditionList renditionList = new RenditionList();
            if (!Meldanix.Common.FlagUtility.IsFlagSet(User.GetOverridableDocumentPrivilegesForUserGroup(base.Session), DocumentPrivilege.HandlePage))
            {
                return renditionList;
            }
            VersionPrivilegeLevel versioningPrivilegeLevel = GetVersioningPrivilegeLevel();
            if (versioningPrivilegeLevel == VersionPrivilegeLevel.ViewAnyRevision || versioningPrivilegeLevel == VersionPrivilegeLevel.CreateVersions)
            {
                // Revision and create levels see every rendition of every revision.
                foreach (Revision revision in Revisions)
                {
                    renditionList.AddRange(revision.Renditions);
                }
            }
            else if (versioningPrivilegeLevel == VersionPrivilegeLevel.ViewLatestVersionOnly)
            {
                if (Revisions != null && Revisions.Count > 0)
                {
                    // The latest-only level sees just the default rendition of the revision at
                    // list position 0.
                    renditionList.Add(Revisions.GetAt(0L).Renditions.Default);
                }
            }
            else if (versioningPrivilegeLevel == VersionPrivilegeLevel.ViewAnyVersion)
            {
                // The any-version level sees one rendition per version. When the type has no
                // versioning, Versions is null and the latest revision's default rendition is used
                // instead.
                if (Versions != null)
                {
                    foreach (Version version in Versions)
                    {
                        renditionList.Add(version.Rendition);
                    }
                }
                else if (LatestRevision != null)
                {
                    renditionList.Add(LatestRevision.Renditions.Default);
                }
            }
            return renditionList;
        }

        /// <summary>
        /// Checks the given lock types against every doc lock type.
        /// </summary>
        public bool IsLocked(LockTypes lockTypes)
        {
            return IsLocked(lockTypes, DocLockLockTypes.All);
        }

        /// <summary>
        /// Asks storage whether the given locks exist. Records management doc locks are ignored
        /// without that product licence, and LockTypes.None returns false without a query.
        /// </summary>
        public bool IsLocked(LockTypes lockType, DocLockLockTypes doclockTypes)
        {
            if (!LicenseManager.GetLicenseManager(base.Session.DataSourceName).IsProductLicensePresent(ProductType.RecordsManagement))
            {
                doclockTypes &= ~DocLockLockTypes.RecordsManagement;
            }
            if (lockType == LockTypes.None)
            {
                return false;
            }
            return new DocumentDataAccess(base.Session).IsDocumentLocked(this, lockType, doclockTypes);
        }

        /// <summary>
        /// Loads this document's doc lock rows. Rows with lock reason 1 are dropped when no records
        /// management licence is present.
        /// </summary>
        private DataObjectList<doclock> getCurrentlyLockedDocumentLocks()
        {
            DataObjectList<doclock> docLockEntriesForDocument = new DocumentDataAccess(base.Session).GetDocLockEntriesForDocument(this);
            if (!LicenseManager.GetLicenseManager(base.Session.DataSourceName).IsProductLicensePresent(ProductType.RecordsManagement))
            {
                Predicate<doclock> match = (doclock dlock) => dlock.lockreason == 1;
                DataObjectList<doclock> dataObjectList = docLockEntriesForDocument.FindAll(match);
                if (dataObjectList != null)
                {
                    foreach (doclock item in dataObjectList)
                    {
                        docLockEntriesForDocument.Remove(item);
                    }
                }
            }
            return docLockEntriesForDocument;
        }

        /// <summary>
        /// Writes a clinical document stamp lock held by the session user. The user and time of the
        /// new row are returned for the caller's lock status.
        /// </summary>
        private void ApplyExternalClinicalDocumentLock(out long userID, out DateTime lockTime)
        {
            doclock doclock2 = new DocumentDataAccess(base.Session).ApplyDocLockToDocument(this, DocLockReason.ClinicalDocStamp, base.Session.User.ID, 0L);
            userID = doclock2.usernum;
            lockTime = doclock2.datelocked;
        }

        private void RemoveExternalClinicalDocumentLock()
        {
            new DocumentDataAccess(base.Session).RemoveDocLockOnDocument(this, DocLockReason.ClinicalDocStamp);
        }

        /// <summary>
        /// Sorts each active doc lock into OverriddenLocks when its handler overrides this action
        /// for the session, else into CurrentLocks. With no doc locks both stay empty.
        /// </summary>
        public DocumentLockResult IsActionAllowed(DocumentLockActions action)
        {
            DataObjectList<doclock> currentlyLockedDocumentLocks = getCurrentlyLockedDocumentLocks();
            DocumentLockResult documentLockResult = new DocumentLockResult();
            foreach (doclock item in currentlyLockedDocumentLocks)
            {
                IDocLockHandler documentLockHandlerForLockReason = DocumentLocks.GetDocumentLockHandlerForLockReason((DocLockReason)item.lockreason);
                if (!documentLockHandlerForLockReason.IsActionOverridden(this, base.Session, action))
                {
                    documentLockResult.CurrentLocks |= documentLockHandlerForLockReason.LockType;
                    continue;
                }
                documentLockResult.OverriddenLocks |= documentLockHandlerForLockReason.LockType;
            }
            return documentLockResult;
        }

        /// <summary>
        /// Checks each action in turn and returns the first result that is not allowed. When all
        /// pass, a fresh result with no current locks is returned, so overridden locks found along
        /// the way are not reported.
        /// </summary>
        public DocumentLockResult AreActionsAllowed(params DocumentLockActions[] actionList)
        {
            DocumentLockActions[] array = actionList;
            foreach (DocumentLockActions action in array)
            {
                DocumentLockResult documentLockResult = IsActionAllowed(action);
                if (!documentLockResult.IsAllowed)
                {
                    return documentLockResult;
                }
            }
            return new DocumentLockResult
            {
                CurrentLocks = DocLockLockTypes.None
            };
        }

        /// <summary>
        /// Throws the document locked exception built by the result when any doc lock blocks the
        /// action.
        /// </summary>
        public void ThrowIfActionNotAllowed(DocumentLockActions action)
        {
            DocumentLockResult documentLockResult = IsActionAllowed(action);
            if (!documentLockResult.IsAllowed)
            {
                documentLockResult.ThrowDocumentLockedException(this);
            }
        }

        /// <summary>
        /// Stops at the first action that is not allowed.
        /// </summary>
        public void ThrowIfActionsNotAllowed(params DocumentLockActions[] actionList)
        {
            DocumentLockActions[] array = actionList;
            foreach (DocumentLockActions action in array)
            {
                ThrowIfActionNotAllowed(action);
            }
        }

        /// <summary>
        /// Lock and TryLock pass no doc lock types, so they never apply the clinical lock. The
        /// DocLock variants always use LockTypes.DocumentLock.
        /// </summary>
        public void Lock(LockTypes lockTypes)
        {
            tryLock(lockTypes, DocLockLockTypes.None, FailureOptions.Throw, out DocumentLockStatus _);
        }

        public void LockDocLock(DocLockLockTypes doclockTypes)
        {
            tryLock(LockTypes.DocumentLock, doclockTypes, FailureOptions.Throw, out DocumentLockStatus _);
        }

        public bool TryLock(LockTypes lockTypes, out DocumentLockStatus documentLockStatus)
        {
            return tryLock(lockTypes, DocLockLockTypes.None, FailureOptions.Return, out documentLockStatus);
        }

        bool IDocument.TryLock(LockTypes lockTypes, out IDocumentLockStatus documentLockStatus)
        {
            DocumentLockStatus documentLockStatus2;
            bool result = TryLock(lockTypes, out documentLockStatus2);
            documentLockStatus = documentLockStatus2;
            return result;
        }

        public bool TryLockDocLock(DocLockLockTypes doclockTypes, out DocumentLockStatus documentLockStatus)
        {
            return tryLock(LockTypes.DocumentLock, doclockTypes, FailureOptions.Return, out documentLockStatus);
        }

        /// <summary>
        /// TryUnlock variants return false on failure; Unlock and UnlockDocLock pass Throw instead.
        /// </summary>
        public bool TryUnlock(LockTypes lockTypes)
        {
            return unlockDocument(lockTypes, DocLockLockTypes.None, FailureOptions.Return);
        }

        public bool TryUnlockDocLock(DocLockLockTypes doclockTypes)
        {
            return unlockDocument(LockTypes.DocumentLock, doclockTypes, FailureOptions.Return);
        }

        public void Unlock(LockTypes lockTypes)
        {
            unlockDocument(lockTypes, DocLockLockTypes.None, FailureOptions.Throw);
        }

        public bool UnlockDocLock(DocLockLockTypes doclockTypes)
        {
            return unlockDocument(LockTypes.DocumentLock, doclockTypes, FailureOptions.Throw);
        }

        /// <summary>
        /// A successful unlock clears the note cache for this document, so later note reads fetch
        /// fresh data.
        /// </summary>
        private bool unlockDocument(LockTypes types, DocLockLockTypes doclockTypes, FailureOptions options)
        {
            bool unlocked = tryUnlock(types, doclockTypes, options);
            if (unlocked)
            {
                Note.ClearNoteCache(this);
            }
            return unlocked;
        }

        internal void SetDocumentType(DocumentType docType)
        {
            SetDocumentType(docType, removeInvalidKeywords: true);
        }

        /// <summary>
        /// New documents take the document type revision that applies to their institution. With a
        /// DocTrac licence the institution of the DocTrac exception record is updated as well.
        /// </summary>
        public override void SetInstitutionalValues()
        {
            if (base.IsNew)
            {
                DocumentTypeRevisionID = DocumentType.GetRevisionIDWithRespectToInstitution(Institution);
            }
            if (LicenseManager.GetLicenseManager(base.Session.DataSourceName).IsProductLicensePresent(ProductType.DocTrac))
            {
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                documentDataAccess.UpdateInstitutionForDocTracDocException(Institution, ID);
            }
        }

        /// <summary>
        /// DateTime.MinValue means "no date" and is ignored, leaving DocumentDate as it was.
        /// </summary>
        public void SetDocumentDate(DateTime dateTime)
        {
            if (dateTime != DateTime.MinValue)
            {
                DocumentDate = dateTime;
            }
        }

        /// <summary>
        /// Applies the generated name when one is produced and returns AutoNameChanged. Because
        /// that flag is never reset here, true can also come from an earlier name change.
        /// </summary>
        public bool AutoName()
        {
            string generatedName = AutoNameUtility.Generate(this);
            if (generatedName != null)
            {
                Name = generatedName;
            }
            return AutoNameChanged;
        }

        /// <summary>
        /// Resolves one auto-name token from the match's "token" group. Unknown tokens return null.
        /// </summary>
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            string token = options.Match.Groups["token"].Value;
            switch (token)
            {
                // D1 and D2 are the stored and document dates as numeric dates in the current
                // culture. I1 is the stored time.
                case "D1":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, DateStored, DateTimeFormat.NumberDateOnly);
                case "D2":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, DocumentDate, DateTimeFormat.NumberDateOnly);
                case "I1":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, DateStored, DateTimeFormat.NumberTimeOnly);
                // Tokens beginning with < are real-time values, handled according to the caller's
                // RealTimeOption.
                case "<D1":
                    return AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, DateStored);
                case "<D2":
                    return AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, DocumentDate);
                case "<K":
                    return AutoNameUtility.HandleRealTimeKeywords(options.RealTimeOption, Session, options.Match, this);
                case "%":
                    return "%";
                case "%K":
                    return AutoNameUtility.ExpandStandardKeyword(options.Match, this, Session);
                case "#":
                    return ID.ToString();
                case "BN":
                    return BatchID.ToString();
                // C gives the display name of the user who stored the document, or null when that
                // user is not in the cache.
                case "C":
                    {
                        UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(base.Session.DataSourceName).Find(UserID);
                        if (userInfo != null)
                        {
                            return userInfo.DisplayName;
                        }
                        return null;
                    }
                // N gives the type name, localized when the options ask for it.
                case "N":
                    if (!options.Localize)
                    {
                        return DocumentType.Name;
                    }
                    return DocumentType.NameLocalized;
                // R gives the session user's real name, or the login name when the real name is
                // empty. U always gives the login name.
                case "R":
                    if (!string.IsNullOrEmpty(base.Session.User.RealName))
                    {
                        return base.Session.User.RealName;
                    }
                    return base.Session.User.Name;
                case "U":
                    return base.Session.User.Name;
                default:
                    return null;
            }
        }

        string IAutoNameable.AutoNameString => DocumentType.AutoNameString;

        string IAutoNameable.AutoNameStringLocalized => DocumentType.AutoNameStringLocalized;

        Regex IAutoNameable.AutoNameRegex => AutoNameUtility.RegEx.DocumentAutoName;

        /// <summary>
        /// Skips generation when the type's auto-name string (documentName true) or print title
        /// (false) has no real-time date token, and returns the input unchanged.
        /// </summary>
        private string checkAndExpandRealTimeDateTokens(string startString, bool documentName)
        {
            if ((documentName && !DocumentType.AutoNameContainsRealTimeDate) || (!documentName && !DocumentType.PrintTitleContainsRealTimeDate))
            {
                return startString;
            }
            return AutoNameUtility.Generate(this, startString, AutoNameUtility.RealTimeSymbolOption.AppendLiteral);
        }

        /// <summary>
        /// Restores a deleted document from the trash. It throws if the trash can is not available
        /// to the user, and returns false without changes when the document is not deleted.
        /// </summary>
        public bool Undelete()
        {
            bool result = false;
            if (!TrashCan.IsAvailableToUser(base.Session))
            {
                throw new InvalidOperationException("User " + base.Session.User.Name + " does not have rights to undelete documents.");
            }
            if (IsDeleted)
            {
                // Saved as Active with no delete user before the trash entry is removed; then an
                // audit entry and an undelete event follow.
                Status = DocumentStatus.Active;
                DeleteUserID = 0L;
                Save();
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                documentDataAccess.RemoveFromTrash(this);
                DocumentUndeleted documentUndeleted = Audit.AuditEntry.NewEntry<DocumentUndeleted>(base.Session);
                documentUndeleted.Document = this;
                documentUndeleted.Save();
                EventManager.OnDocumentEvent(base.Session, this, EventManager.DocumentEventType.UndeleteDocument, EventManager.DocumentEventFlags.None, null);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Finds the rendition with the highest VersionID across all revisions. When
        /// allowedRevisions is given, each revision with a versioned rendition is appended to it
        /// once.
        /// </summary>
        protected void getVersionInformation(out Version highestVersion, out Revision revisionOfHighestVersion, RevisionList allowedRevisions = null)
        {
            highestVersion = null;
            revisionOfHighestVersion = null;
            // A dictionary of added revision IDs is kept only when there is a list to fill, so a
            // revision with several versioned renditions is added once.
            Dictionary<long, long> dictionary = allowedRevisions == null ? null : new Dictionary<long, long>();
            Rendition rendition = null;
            RevisionList revisionList = _revisions ?? Revisions;
            foreach (Revision item in revisionList)
            {
                foreach (Rendition rendition2 in item.Renditions)
                {
                    if (rendition2.VersionID > 0 && dictionary != null && !dictionary.ContainsKey(item.ID))
                    {
                        dictionary.Add(item.ID, item.ID);
                        allowedRevisions.Add(item);
                    }
                    // The current best VersionID, 0 when none is found yet, so only renditions
                    // with VersionID above 0 can win.
                    long highestVersionID = 0L;
                    if (rendition != null)
                    {
                        highestVersionID = rendition.VersionID;
                    }
                    // Strictly greater: between equal VersionIDs the first rendition met is kept.
                    if (rendition2.VersionID > highestVersionID)
                    {
                        rendition = rendition2;
                        revisionOfHighestVersion = rendition2.Revision;
                    }
                }
            }
            if (rendition != null)
            {
                highestVersion = new Version(rendition);
            }
        }

        /// <summary>
        /// Deletes with document retention enforced.
        /// </summary>
        public void Delete()
        {
            Delete(overrideDocRetention: false);
        }

        /// <summary>
        /// Moves the document to the trash. In order it checks privileges, checkouts, doc locks and
        /// retention; any failed check throws before the status changes. A document already in
        /// Unsaved_Deleted returns at once.
        /// </summary>
        public virtual void Delete(bool overrideDocRetention)
        {
            if (Status == DocumentStatus.Unsaved_Deleted)
            {
                return;
            }
            CheckOutItemStandard checkoutItem = null;
            // When DeleteDoc is overridden for the session, both the privilege checks and the
            // standard checkout check are skipped.
            if (!base.Session.Security.IsDocumentTypePrivilegeOverridden(DocumentPrivilege.DeleteDoc))
            {
                if (!DocumentType.GetDocumentTypePrivilege(base.Session, DocumentPrivilege.DeleteDoc))
                {
                    // Users holding only GoldCopyDeleteDoc may delete only documents that are not
                    // committed.
                    if (DocumentType.GetDocumentTypePrivilege(base.Session, DocumentPrivilege.GoldCopyDeleteDoc))
                    {
                        if (IsCommitted)
                        {
                            throw new MeldanixException("User has inadequate rights to delete document: " + ID, MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CoreUserRights));
                        }
                    }
                    else
                    {
                        throw new MeldanixException("User has inadequate rights to delete document: " + ID, MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CoreUserRights));
                    }
                }
                // A standard checkout blocks deletion only when another session holds it. The
                // caller's own checkout is undone after deleting.
                if (CheckOutItemStandard.TryGetCheckOutItem(base.Session, ID, out checkoutItem) && checkoutItem.SessionID != base.Session.SessionID)
                {
                    throw new MeldanixException("Document cannot be deleted, it is checked out to user " + checkoutItem.UserID, MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CoreDocumentCheckedOutDelete));
                }
            }
            CheckOutItemPersistent checkOutItem;
            // A persistent checkout blocks deletion whoever holds it, even with the privilege
            // override.
            if (CheckOutItemPersistent.TryGetCheckOutItem(base.Session, this, out checkOutItem))
            {
                throw new MeldanixException("Document cannot be deleted, it is checked out to user " + checkOutItem.UserID, MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CoreDocumentCheckedOutDelete));
            }
            ThrowIfActionNotAllowed(DocumentLockActions.Delete);
            // Unless retention is overridden, unexpired retention throws. The message and error
            // code differ when the document is excluded from retention.
            if (!HasRetentionExpired() && !overrideDocRetention)
            {
                if (CheckRetentionExclusion())
                {
                    throw new MeldanixException($"Document #({ID}) cannot be deleted, because it has Document Retention exclusion.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DocumentRetentionDocumentExcluded));
                }
                throw new MeldanixException($"Document #({ID}) cannot be deleted, because its Document Retention period has not expired.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DocumentRetentionDocumentStillRetained));
            }
            if (Status != DocumentStatus.Unsaved_Deleted)
            {
                Status = DocumentStatus.Unsaved_Deleted;
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                // The trash entry is written before Save stores the new status.
                documentDataAccess.MoveToTrash(this);
                Save();
                if (checkoutItem != null)
                {
                    checkoutItem.TryUndo();
                }
            }
            // An override writes an extra audit entry before the common delete entry and the
            // delete event.
            if (overrideDocRetention)
            {
                DocumentProcessRetentionAdminDelete documentProcessRetentionAdminDelete = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocumentProcessRetentionAdminDelete>(base.Session);
                documentProcessRetentionAdminDelete.Document = this;
                documentProcessRetentionAdminDelete.Save();
            }
            DocumentDeleted documentDeleted = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocumentDeleted>(base.Session);
            documentDeleted.Document = this;
            documentDeleted.Save();
            EventManager.OnDocumentEvent(base.Session, this, EventManager.DocumentEventType.DeleteDocument, EventManager.DocumentEventFlags.None, null);
        }

        /// <summary>
        /// True when pages are loaded and any page of the default rendition of the latest revision
        /// is dirty. Unloaded pages count as unmodified.
        /// </summary>
        internal bool GetPagesModified()
        {
            if (PagesLoaded)
            {
                ISecurityOverride security = base.Session.Security;
                List<DocumentPrivilege> list = new List<DocumentPrivilege>();
                list.Add(DocumentPrivilege.ViewVersionedDoc);
                list.Add(DocumentPrivilege.PurgeRevisionOfVersionDocument);
                IDisposable securityOverride = security.OverrideDocumentTypePrivilegeChecks(list);
                try
                {
                    foreach (DocumentPage page in DefaultRenditionOfLatestRevision.Pages)
                    {
                        if (page.IsDirty)
                        {
                            return true;
                        }
                    }
                }
                finally
                {
                    if (securityOverride != null)
                    {
                        securityOverride.Dispose();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Throws whatever getRevision throws for LatestRevisionID.
        /// </summary>
        public virtual Rendition DefaultRenditionOfLatestRevision => LatestRevision.DefaultRendition;

        IRendition IDocument.DefaultRenditionOfLatestRevision => DefaultRenditionOfLatestRevision;

        /// <summary>
        /// For a new document with no revisions, a revision is created for the file type. Otherwise
        /// the latest revision's rendition for that type is used.
        /// </summary>
        public Rendition GetRenditionForLatestRevision(FileType fileType)
        {
            if (base.IsNew && Revisions.Count == 0)
            {
                return CreateRevision(fileType.ID).GetRendition(fileType.ID);
            }
            return GetRenditionForRevision(LatestRevision, fileType.ID);
        }

        /// <summary>
        /// Takes the revision's existing rendition for the file type, or asks the revision to
        /// supply one.
        /// </summary>
        public Rendition GetRenditionForRevision(Revision revision, long fileTypeID)
        {
            Rendition rendition = revision.Renditions[fileTypeID];
            if (rendition == null)
            {
                rendition = revision.GetRendition(fileTypeID);
            }
            return rendition;
        }

        /// <summary>
        /// A revisionID of -1 means the latest revision. A missing file type falls back to the
        /// revision's default rendition instead of creating one.
        /// </summary>
        public Rendition GetRenditionForRevision(long revisionID, long fileTypeID)
        {
            if (revisionID == -1)
            {
                revisionID = LatestRevisionID;
            }
            Revision revision = getRevision(revisionID);
            Rendition rendition = revision.Renditions[fileTypeID];
            if (rendition == null)
            {
                rendition = revision.DefaultRendition;
            }
            return rendition;
        }

        /// <summary>
        /// Font 1 is used when the document has no overlay.
        /// </summary>
        internal long OverlayFontID
        {
            get
            {
                OverlayItem overlayItem = GetOverlayItem();
                if (overlayItem == null)
                {
                    return 1L;
                }
                return overlayItem.FontIDView;
            }
        }

        /// <summary>
        /// For example, with MaximumRevisionID 4 this returns 5 and stores 5, so the next call
        /// returns 6. The value is saved only when the row is.
        /// </summary>
        internal long GetNextRevisionID()
        {
            long nextRevisionID = MaximumRevisionID + 1;
            MaximumRevisionID = nextRevisionID;
            return nextRevisionID;
        }

        /// <summary>
        /// Stores keywords with full validation and notifies listeners.
        /// </summary>
        public bool StoreKeywords()
        {
            DocumentStorageProperties.DSPKeywordProperties properties = new DocumentStorageProperties.DSPKeywordProperties
            {
                KeywordStorageValidationOptions = KeywordStorageValidationOptions.All
            };
            return StoreKeywords(properties, notifyListeners: true);
        }

        internal bool StoreKeywords(bool notifyListeners)
        {
            DocumentStorageProperties.DSPKeywordProperties properties = new DocumentStorageProperties.DSPKeywordProperties
            {
                KeywordStorageValidationOptions = KeywordStorageValidationOptions.All
            };
            return StoreKeywords(properties, notifyListeners);
        }

        /// <summary>
        /// The cast throws if properties is not a DSPKeywordProperties.
        /// </summary>
        bool IDocument.StoreKeywords(IDocumentStorageKeywordProperties properties)
        {
            return StoreKeywords((DocumentStorageProperties.DSPKeywordProperties)properties);
        }

        /// <summary>
        /// Tries to lock the document and fills documentLockStatus. Any doc lock entry blocks the
        /// attempt. A clinical doc lock is then applied directly, checkout requests go to the
        /// checkout lock, and other lock types are taken together through the lock manager.
        /// </summary>
        private bool tryLock(LockTypes lockType, DocLockLockTypes doclockTypes, FailureOptions options, out DocumentLockStatus documentLockStatus)
        {
            documentLockStatus = new DocumentLockStatus(this);
            long userID;
            DateTime? lockTime;
            DocLockLockTypes lockType2;
            // Obnonia lock entry, of whatever reason, blocks every lock type, including another
            // doc lock.
            if (isLockedByDocLock(out lockType2, out userID, out lockTime))
            {
                // ThrowOptional is handed the caller's FailureOptions; the status fields below are
                // what a caller that asked for Return reads.
                CommonCoreGuard.ThrowOptional(new DocumentLockedException(this, LockTypes.DocumentLock, lockType2), options);
                documentLockStatus.Status = DocumentLock.It_was_locked_by_docLock;
                documentLockStatus.LockTime = lockTime;
                documentLockStatus.DocLockUserID = userID;
                documentLockStatus.DocLockLocks = lockType2;
                return false;
            }
            // The clinical stamp is written directly as a doc lock row and always reports success.
            // It runs only after the check above found no doc lock entry.
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentLock) && Meldanix.Common.FlagUtility.IsFlagSet(doclockTypes, DocLockLockTypes.ClinicalDocument))
            {
                ApplyExternalClinicalDocumentLock(out userID, out DateTime lockTime2);
                documentLockStatus.Status = DocumentLock.It_was_locked_by_docLock;
                documentLockStatus.LockTime = lockTime2;
                documentLockStatus.DocLockUserID = userID;
                documentLockStatus.DocLockLocks = DocLockLockTypes.ClinicalDocument;
                return true;
            }
            LockManager lockManager = new LockManager(base.Session);
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocCheckIn) || Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentCheckOut))
            {
                CheckOutItemPersistent checkOutItem;
                // An existing persistent checkout blocks a checkout request before any session
                // lock is tried.
                if (CheckOutItemPersistent.TryGetCheckOutItem(base.Session, this, out checkOutItem))
                {
                    if (options == FailureOptions.Throw)
                    {
                        throw new DocumentLockedException(this)
                        {
                            LockType = LockTypes.DocCheckIn
                        };
                    }
                    documentLockStatus.Status = DocumentLock.It_Was_Locked_By_A_DocCheckOut;
                    documentLockStatus.PersistentLock = checkOutItem;
                    documentLockStatus.LockTime = checkOutItem.CheckoutDate;
                    return false;
                }
                LockableItem lockableItem = new LockableItem(base.Session, this)
                {
                    LockType = LockType.DocCheckout
                };
                LockableItem lockedItems = null;
                bool locked = lockManager.TryLock(lockableItem, out lockedItems);
                // lockedItems is read even when TryLock failed, so the lock manager must always
                // return the item it found.
                documentLockStatus.LockTime = lockedItems.LockTime;
                documentLockStatus.DocCheckoutLock = lockedItems;
                if (!locked)
                {
                    if (options == FailureOptions.Throw)
                    {
                        throw new DocumentLockedException(this)
                        {
                            LockType = LockTypes.DocumentCheckOut
                        };
                    }
                    documentLockStatus.Status = DocumentLock.Is_Locked_By_A_Different_Session;
                    return false;
                }
                // A lock that succeeded but is not held by this session reports
                // Was_Locked_By_A_Different_Session and returns false.
                if (lockedItems.LockStatus == LockStatus.Locked_By_Session)
                {
                    documentLockStatus.Status = DocumentLock.Was_Locked;
                    return true;
                }
                documentLockStatus.Status = DocumentLock.Was_Locked_By_A_Different_Session;
                return false;
            }
            // Each requested flag becomes its own lockable item, and they are locked through
            // TryLockMultiple.
            LockableItemList lockableItemList = parseAndBuildLockableItemList(lockType);
            if (lockManager.TryLockMultiple(lockableItemList, out LockableItemList failedLockItems))
            {
                documentLockStatus.Status = DocumentLock.Was_Locked;
                documentLockStatus.LockableItems = failedLockItems;
                return true;
            }
            if (options == FailureOptions.Throw)
            {
                throw new DocumentLockedException(this)
                {
                    LockableItemList = failedLockItems
                };
            }
            documentLockStatus.Status = DocumentLock.It_Or_A_Related_LockItem_Was_Locked;
            documentLockStatus.LockableItems = failedLockItems;
            return false;
        }

        /// <summary>
        /// Releases the clinical doc lock when asked, then either the checkout lock or the other
        /// requested lock items. Only a failed checkout release can return false.
        /// </summary>
        private bool tryUnlock(LockTypes lockType, DocLockLockTypes doclockTypes, FailureOptions options)
        {
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentLock) && Meldanix.Common.FlagUtility.IsFlagSet(doclockTypes, DocLockLockTypes.ClinicalDocument))
            {
                // Removing the clinical lock does not end the method; the remaining lock types are
                // still released below.
                RemoveExternalClinicalDocumentLock();
            }
            LockManager lockManager = new LockManager(base.Session);
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocCheckIn) || Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentCheckOut))
            {
                LockableItem lockableItem = new LockableItem(base.Session, this);
                lockableItem.LockType = LockType.DocCheckout;
                if (lockManager.TryUnlock(lockableItem))
                {
                    return true;
                }
                CommonCoreGuard.ThrowOptionalApplicationException("Could not delete from doccheckout table for document #(" + ID + ").", options);
                return false;
            }
            // UnlockMultiple has no result here, so this path always reports success.
            LockableItemList items = parseAndBuildLockableItemList(lockType);
            lockManager.UnlockMultiple(items);
            return true;
        }

        /// <summary>
        /// Maps each LockTypes flag to a lock item of this document. For example, EditPage | Index
        /// yields a DocEdit item and an IndexLock item.
        /// </summary>
        internal LockableItemList parseAndBuildLockableItemList(LockTypes lockType)
        {
            LockableItemList lockableItemList = new LockableItemList();
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.EditPage))
            {
                lockableItemList.Add(getLockItem(LockType.DocEdit));
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.Index))
            {
                lockableItemList.Add(getLockItem(LockType.IndexLock));
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocCheckIn) || Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.DocumentCheckOut))
            {
                lockableItemList.Add(getLockItem(LockType.DocCheckout));
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.ForcedIndexLock))
            {
                lockableItemList.Add(getLockItem(LockType.ForcedIndexLock));
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(lockType, LockTypes.Document))
            {
                lockableItemList.Add(getLockItem(LockType.DocLock));
            }
            return lockableItemList;
        }

        private LockableItem getLockItem(LockType lockType)
        {
            return new LockableItem(base.Session, this)
            {
                LockType = lockType
            };
        }

        /// <summary>
        /// Reports the first doc lock entry of the document, translated to lock types, with its
        /// user and time. Unlike getCurrentlyLockedDocumentLocks, entries are not filtered by
        /// licence here.
        /// </summary>
        private bool isLockedByDocLock(out DocLockLockTypes lockType, out long userID, out DateTime? lockTime)
        {
            DataObjectList<doclock> docLockEntriesForDocument = new DocumentDataAccess(base.Session).GetDocLockEntriesForDocument(this);
            lockType = DocLockLockTypes.None;
            userID = 0L;
            lockTime = null;
            doclock item;
            bool found = EnumerableUtils.TryGetFirstItem(docLockEntriesForDocument, out item);
            if (found)
            {
                lockType = DocumentLocks.DocLockReasonToLockTypes((DocLockReason)item.lockreason);
                userID = item.usernum;
                lockTime = item.datelocked;
            }
            return found;
        }

        /// <summary>
        /// Adding, removing or setting keywords requires the Metadata action to be allowed by the
        /// doc locks; reading keywords is never checked.
        /// </summary>
        protected virtual void OnBeforeKeywordOperation(KeywordOperationType operationType)
        {
            switch (operationType)
            {
                case KeywordOperationType.AddKeyword:
                case KeywordOperationType.RemoveKeyword:
                case KeywordOperationType.SetKeyword:
                    ThrowIfActionNotAllowed(DocumentLockActions.Metadata);
                    break;
                case KeywordOperationType.GetKeyword:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the row, records the loaded type as the previous type, and builds display items
        /// when the loader's Tag holds a non-empty query display list.
        /// </summary>
        public override void Load(IDataObjectLoader loader)
        {
            base.Load(loader);
            PreviousDocumentTypeID = DocumentTypeID;
            QueryDisplayItemList queryDisplayItemList = loader.Tag as QueryDisplayItemList;
            if (queryDisplayItemList == null || queryDisplayItemList.Count <= 0)
            {
                return;
            }
            List<DocumentDisplayItem> list = new List<DocumentDisplayItem>(queryDisplayItemList.Count);
            foreach (QueryDisplayItem item in queryDisplayItemList)
            {
                // Columns marked not for display are skipped, so the list can be shorter than the
                // query's columns.
                if (item.Display)
                {
                    DocumentDisplayItem documentDisplayItem = new DocumentDisplayItem(item);
                    // Columns whose values come from outside the row are filled with empty text.
                    // The decorated-name column uses DecoratedNameLocalized, and every other
                    // column reads from the loader.
                    if (!QueryDisplayItem.IsColumnValueExternalToOnBase(item.TokenValue))
                    {
                        if (item.TokenValue != DisplayItemAttribute.DecoratedName)
                        {
                            documentDisplayItem.Initialize(base.Session, loader);
                        }
                        else
                        {
                            documentDisplayItem.InitializeFromValue(base.Session, DecoratedNameLocalized);
                        }
                    }
                    else
                    {
                        documentDisplayItem.InitializeFromValue(base.Session, string.Empty);
                    }
                    list.Add(documentDisplayItem);
                }
            }
            _displayItems = new DocumentDisplayItemList(list);
        }

        /// <summary>
        /// Documents are equal when their IDs match, regardless of type or loaded state.
        /// </summary>
        public bool Equals(Document other)
        {
            return ID.Equals(other.ID);
        }

        /// <summary>
        /// Hashes the ID, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// Lock key members: the document ID, the DocLock type and the local current time at each
        /// read.
        /// </summary>
        public long LockKeyID => ID;

        public LockType LockType => LockType.DocLock;

        public DateTime LockTime => DateTime.Now;

        /// <summary>
        /// Keyword types come from the document type, and keyword changes are dated with
        /// DocumentDate.
        /// </summary>
        public override IKeywordTypeContainer KeywordTypeContainer => DocumentType;

        public override DateTime KeywordModifiedDate => DocumentDate;

        public override bool LogKeywordChanges
        {
            get
            {
                return _logKeywordChanges;
            }
            set
            {
                _logKeywordChanges = value;
            }
        }

        /// <summary>
        /// Returns keywords in display order, leaving out hidden types, types not marked
        /// auto-display and blank values. The list is empty when the type has no auto-display
        /// keyword types.
        /// </summary>
        public virtual IEnumerable<Keyword> AutoDisplayKeywords
        {
            get
            {
                KeywordList keywordList = new KeywordList();
                if (!DocumentType.AutoDisplayKeywordTypes.IsEmpty)
                {
                    foreach (Keyword keywordsInDisplayOrder in KeywordDisplayUtility.GetKeywordsInDisplayOrder(base.Session, this, DocumentType, returnHiddenKeywordTypes: false))
                    {
                        if (keywordsInDisplayOrder.KeywordType.AutoDisplay && !keywordsInDisplayOrder.Value.IsBlank)
                        {
                            keywordList.Add(keywordsInDisplayOrder);
                        }
                    }
                }
                return keywordList;
            }
        }

        IEnumerable<IKeyword> IDocument.AutoDisplayKeywords => AutoDisplayKeywords;

        public bool SetDocumentDateCalled
        {
            get
            {
                return _setDocumentDateCalled;
            }
            set
            {
                _setDocumentDateCalled = value;
            }
        }

        protected DateTime? PreviousItemDate
        {
            get
            {
                return _oldItemDate;
            }
            set
            {
                _oldItemDate = value;
            }
        }

        /// <summary>
        /// Cached after the first read. New documents and data sources without a document retention
        /// licence report false without a query.
        /// </summary>
        public bool IsDestroyedByDocumentRetention
        {
            get
            {
                if (_isDestroyedByDocumentRetention.HasValue)
                {
                    return _isDestroyedByDocumentRetention.Value;
                }
                _isDestroyedByDocumentRetention = false;
                if (base.IsNew)
                {
                    return _isDestroyedByDocumentRetention.Value;
                }
                if (!LicenseManager.GetLicenseManager(base.Session.DataSourceName).IsProductLicensePresent(ProductType.DocumentRetention))
                {
                    return _isDestroyedByDocumentRetention.Value;
                }
                DocumentDataAccess documentDataAccess = new DocumentDataAccess(base.Session);
                _isDestroyedByDocumentRetention = documentDataAccess.IsDestroyedByDocumentRetention(this);
                return _isDestroyedByDocumentRetention.Value;
            }
        }

        public DateTime? RetentionDestroyedDate()
        {
            return new DocumentDataAccess(base.Session).RetentionDestroyedDate(ID);
        }

        /// <summary>
        /// Cached after the first read; new documents and unlicensed data sources report false.
        /// Otherwise the first records-managed static folder holding the document decides.
        /// </summary>
        public bool IsDestroyedByRecordsManagement
        {
            get
            {
                if (_isDestroyedByRecordsManagement.HasValue)
                {
                    return _isDestroyedByRecordsManagement.Value;
                }
                _isDestroyedByRecordsManagement = false;
                if (base.IsNew)
                {
                    return _isDestroyedByRecordsManagement.Value;
                }
                if (!LicenseManager.GetLicenseManager(base.Session.DataSourceName).IsProductLicensePresent(ProductType.RecordsManagement))
                {
                    return _isDestroyedByRecordsManagement.Value;
                }
                FolderQuery folderQuery = new FolderQuery(base.Session);
                foreach (Folder item in folderQuery.GetStaticFoldersForDocument(ID))
                {
                    // Folders that are not records-managed are skipped. The first records-managed
                    // one ends the loop: destroyed gives true, any other state leaves false. For
                    // example, a destroyed folder listed after an active one is never reached.
                    if (!item.FolderType.IsContentTypeRecordsManaged)
                    {
                        continue;
                    }
                    if (item.FolderManagedStatus != FolderManagedStatus.Destroyed)
                    {
                        break;
                    }
                    _isDestroyedByRecordsManagement = true;
                    break;
                }
                return _isDestroyedByRecordsManagement.Value;
            }
        }

        /// <summary>
        /// Builds a placeholder revision of file type 1 holding one page with page count -1.
        /// Records management and retention doc lock security are suspended while the revision is
        /// created.
        /// </summary>
        private Revision createCertificateOfDestruction()
        {
            Revision revision;
            using (base.Session.Security.OverrideRecordsManagementSecurity())
            {
                using (base.Session.Security.OverrideDocumentRetentionDocLockSecurity())
                {
                    revision = CreateRevision(1L);
                }
            }
            DocumentPage documentPage = new CoreDocumentPage(base.Session);
            documentPage.FileTypeID = 1L;
            documentPage.PageCount = -1L;
            Rendition rendition;
            // The rendition is fetched with the versioned-document privilege check suspended.
            using (base.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PurgeRevisionOfVersionDocument))
            {
                rendition = revision.GetRendition(1L);
            }
            documentPage.Rendition = rendition;
            rendition.Pages.Add(documentPage);
            return revision;
        }

        public long IconID => DocumentTypeProperties.GetDocumentTypeProperties(DocumentType).IconID;

        /// <summary>
        /// Compares the raw row status with 16 instead of a named DocumentStatus.
        /// </summary>
        public bool IsDeleted => base.dataObject.status == 16;

        /// <summary>
        /// The data-object members below read and write the row directly, so setting DocumentName
        /// skips the length limit, trimming and AutoNameChanged of Name.
        /// </summary>
        long IDocumentDataObject.DocumentID
        {
            get
            {
                return base.dataObject.itemnum;
            }
            set
            {
                base.dataObject.itemnum = value;
            }
        }

        long IDocumentDataObject.DocumentTypeID
        {
            get
            {
                return base.dataObject.itemtypenum;
            }
            set
            {
                base.dataObject.itemtypenum = value;
            }
        }

        string IDocumentDataObject.DocumentName
        {
            get
            {
                return base.dataObject.itemname;
            }
            set
            {
                base.dataObject.itemname = value;
            }
        }

        DateTime IDocumentDataObject.DocumentDate
        {
            get
            {
                return base.dataObject.itemdate;
            }
            set
            {
                base.dataObject.itemdate = value;
            }
        }

        /// <summary>
        /// The decorated name seen through IDocument is the localized one.
        /// </summary>
        string IDocument.DecoratedName => DecoratedNameLocalized;

        IDocumentType IDocument.DocumentType => DocumentType;

        public override IKeywordPackageCallback CreateNewCallbackInstance()
        {
            return new DocumentKeywordPackageCallback(this);
        }

        /// <summary>
        /// Documents have work item class ID 0, and their unique work item ID does not need it.
        /// </summary>
        WorkItemType IWorkItem.WorkItemType => WorkItemType.Document;

        long IWorkItem.ID => ID;

        long IWorkItem.ClassID => 0L;

        bool IWorkItem.UniqueWorkItemIDRequiresClassID => false;

        string IWorkItem.Name => Name;

        string IWorkItem.DecoratedNameLocalized => DecoratedNameLocalized;

        long IWorkItem.ItemTypeID => DocumentType.ID;

        /// <summary>
        /// Formats as the ID, the quoted name and the work item type.
        /// </summary>
        string IWorkItem.IdentificationStringLong => $"{ID} '{Name}' (Type {((IWorkItem)this).WorkItemType})";

        string IWorkItem.IdentificationStringShort => $"{ID} (Type {((IWorkItem)this).WorkItemType})";

        DateTime IWorkItem.Date
        {
            get
            {
                return DocumentDate;
            }
            set
            {
                DocumentDate = value;
            }
        }

        DateTime IWorkItem.InitialDate => DateStored;

        long IWorkItem.Institution => Institution;

        long IWorkItem.UserID => UserID;

        /// <summary>
        /// Active only for DocumentStatus.Active; available for every status except NeedsKeywords.
        /// </summary>
        bool IWorkItem.IsActive => Status == DocumentStatus.Active;

        bool IWorkItem.IsAvailable => Status != DocumentStatus.NeedsKeywords;

        /// <summary>
        /// Keywords are read-only while the document holds a DocumentLock lock; this queries
        /// storage on each read.
        /// </summary>
        bool IWorkItemWithKeywords.IsKeywordsReadOnly
        {
            get
            {
                if (IsLocked(LockTypes.DocumentLock))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Yields nothing until Load has built display items.
        /// </summary>
        IEnumerable<IWorkItemDisplayItem> IWorkItem.DisplayItems
        {
            get
            {
                if (_displayItems != null)
                {
                    foreach (IWorkItemDisplayItem displayItem in _displayItems)
                    {
                        yield return displayItem;
                    }
                }
            }
        }

        bool IWorkItem.IsEquivalentItemTypeID(long itemTypeID)
        {
            return ((IWorkItem)this).ItemTypeID == itemTypeID;
        }

        void IWorkItem.Refresh()
        {
            Refresh();
        }

        bool IWorkItem.RefreshName()
        {
            return AutoName();
        }

        void IWorkItem.RefreshMetadata()
        {
            RefreshKeywords();
        }

        object IWorkItem.GetMetadataValue(string valueName)
        {
            return GetMetadataValue(valueName);
        }

        /// <summary>
        /// Stores through StorageHandler. flags and options are cast to the storage enums, keywords
        /// are validated against the container, and newItem decides whether the document is
        /// committed. The session must be a Session, or the cast throws.
        /// </summary>
        void IWorkItem.Store(ISession session, long flags, long options, bool storeMetadata, bool newItem)
        {
            DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();
            documentStorageProperties.DocumentProperties.StorageType = (StorageType)flags;
            documentStorageProperties.StorageOptions = (StorageOptions)options;
            documentStorageProperties.KeywordProperties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.ValidateContainer;
            documentStorageProperties.DocumentProperties.CommitDocument = newItem;
            documentStorageProperties.KeywordProperties.RefreshKeywords = false;
            StorageHandler.StoreDocument((Session)session, this, documentStorageProperties);
        }

        /// <summary>
        /// ValidateAllKeywordTypesProvided takes precedence and selects full validation.
        /// ValidateUniquenessConstraints alone selects container validation, and neither keeps the
        /// default properties.
        /// </summary>
        bool IWorkItem.StoreMetadata(StoreMetadataValidationOptions validationOptions)
        {
            DocumentStorageProperties.DSPKeywordProperties properties = new DocumentStorageProperties.DSPKeywordProperties();
            if (Meldanix.Common.FlagUtility.IsFlagSet(validationOptions, StoreMetadataValidationOptions.ValidateAllKeywordTypesProvided))
            {
                properties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.All;
            }
            else if (Meldanix.Common.FlagUtility.IsFlagSet(validationOptions, StoreMetadataValidationOptions.ValidateUniquenessConstraints))
            {
                properties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.ValidateContainer;
            }
            return StoreKeywords(properties);
        }

        /// <summary>
        /// Permitted when the document type is among those visible to the session.
        /// </summary>
        bool IWorkItem.AccessPermitted(ISession session)
        {
            return DocumentType.GetDocumentTypes((Session)session).Find(DocumentTypeID) != null;
        }

        /// <summary>
        /// With forcecheck the security keywords are always checked. Otherwise they are checked
        /// only when the security manager asks for a runtime check on the type's keyword types, and
        /// true is returned when it does not.
        /// </summary>
        bool IWorkItem.RuntimeSecurityCheck(ISession sessionIn, bool forcecheck)
        {
            bool checkSecurityKeywords = false;
            Session session = (Session)sessionIn;
            if (forcecheck)
            {
                checkSecurityKeywords = true;
            }
            else
            {
                SecurityManager securityManager = SecurityManager.GetSecurityManager(session);
                checkSecurityKeywords = securityManager.PerformRuntimeCheckForContainer(DocumentType.KeywordTypes);
            }
            if (checkSecurityKeywords)
            {
                SecurityManager securityManager2 = SecurityManager.GetSecurityManager(session);
                return securityManager2.CheckRetrievalSecurityKeywordsOnDocument(this, forcecheck);
            }
            return true;
        }

        ICoreObjectList<IKeywordType> IWorkItemWithKeywords.KeywordTypes => DocumentType.KeywordTypes;

        ICoreObjectList<IKeywordRecordType> IWorkItemWithKeywords.KeywordRecordTypes => DocumentType.KeywordRecordTypes;

        IKeywordTypeContainer IWorkItemWithKeywords.KeywordTypeContainer => KeywordTypeContainer;

        ICoreObjectList<IKeyword> IWorkItemWithKeywords.Keywords => KeywordRecords.Keywords;

        ICoreObjectList<IKeywordRecord> IWorkItemWithKeywords.KeywordRecords => KeywordRecords;

        void IWorkItemWithKeywords.AddKeyword(IKeyword keyword)
        {
            AddKeyword(keyword);
        }

        bool IWorkItemWithKeywords.TryAddKeyword(IKeyword keyword)
        {
            return TryAddKeyword(keyword);
        }

        bool IWorkItemWithKeywords.TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            return TryAddKeyword(keyword, options, failureOptions);
        }

        void IWorkItemWithKeywords.AddKeywordRecord(IKeywordRecord keywordRecord)
        {
            AddKeywordRecord(keywordRecord);
        }

        bool IWorkItemWithKeywords.TryAddKeywordRecord(IKeywordRecord keywordRecord)
        {
            return TryAddKeywordRecord(keywordRecord);
        }

        void IWorkItemWithKeywords.AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options)
        {
            AddKeywordRecord(keywordRecord, options);
        }

        bool IWorkItemWithKeywords.TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword)
        {
            if (TryGetFirstKeyword(keywordType, out Keyword keyword2))
            {
                keyword = keyword2;
                return true;
            }
            keyword = null;
            return false;
        }

        IEnumerable<IKeyword> IWorkItemWithKeywords.GetKeywordsOfType(IKeywordType requestedKeywordType)
        {
            return GetKeywordsOfType(requestedKeywordType);
        }

        IEnumerable<IKeyword> IWorkItemWithKeywords.GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes)
        {
            return GetKeywordsOfType(requestedKeywordTypes);
        }

        bool IWorkItemWithKeywords.TryRemoveKeywordRecord(IKeywordRecord keywordRecord)
        {
            return TryRemoveKeywordRecord(keywordRecord);
        }

        /// <summary>
        /// Equal only to a non-null document work item with the same ID.
        /// </summary>
        bool IEquatable<IWorkItem>.Equals(IWorkItem other)
        {
            if ((object)other == null)
            {
                return false;
            }
            if (other.WorkItemType.Equals(WorkItemType.Document))
            {
                return ID.Equals(other.ID);
            }
            return false;
        }

        /// <summary>
        /// Numeric order matters for the four main levels: GetVersioningPrivilegeLevel compares
        /// against ViewAnyRevision. The aliases share their values, so they compare and switch as
        /// the same level.
        /// </summary>
        public enum VersionPrivilegeLevel : long
        {
            CreateVersions = 3L,
            ViewAnyRevision = 2L,
            ViewAnyVersion = 1L,
            ViewLatestVersionOnly = 0L,
            AddVersion = 4,
            All = 5,
            None = 6,
            // The full-text security filter's names for the levels above.
            Is_owner_and_Supervisor = CreateVersions,
            Is_owner = ViewAnyRevision,
            Not_owner = ViewAnyVersion,
            No_versioning = ViewLatestVersionOnly,
            // The Canvas document service's name for the level that may create versions.
            Create = CreateVersions,
        }

        /// <summary>
        /// Bit flags returned by GetAllUserVersioningPrivilegeLevels; CreateVersions is 4 here, not
        /// 3 as in VersionPrivilegeLevel.
        /// </summary>
        [Flags]
        public enum VersionPrivilegeLevelFlag : long
        {
            ViewLatestVersionOnly = 0L,
            ViewAnyVersion = 1L,
            ViewAnyRevision = 2L,
            CreateVersions = 4L
        }
    }
}
