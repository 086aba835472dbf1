/*
 * Represents a document held in an outside archive, reached through a reverse-API object and the
 * connection, query and document handles it is given. Its keywords and pages are fetched from that
 * API on first use and kept in fields whose first load is guarded by one lock. The constructor
 * registers the query with the session's reference counter, and Dispose releases that reference
 * and removes the document from the session's document cache. Keyword edits stay local until
 * StoreKeywords sends them back in one archival update: open, set each keyword, execute, end.
 * Pages are copied into temporary files, narrowed to one file type and wrapped by Revisions in a
 * single revision. Retention, signatures and revision changes are reported as absent or refused.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Meldanix.Types;
using Meldanix.Keywords;
using Meldanix.DocLock;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using static Meldanix.Common.TempFileStorage;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;
using Schema = FenteLor;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core
{
    internal class ExternalDocument : Document, IDisposable
    {
        /// <summary>
        /// Cursor arguments for the reverse API's enumerating calls: MZ_FIRST starts a walk over
        /// keywords, document details or pages and MZ_NEXT continues it. Every loop here runs while
        /// the result is positive, and a negative result is logged as an error.
        /// </summary>
        private const int MZ_FIRST = 0;
        private const int MZ_NEXT = 1;
        private const int MZ_FIND = 2;
        /// <summary>
        /// Passed as-is to mzGetDocumentPage; loadExternalPages then treats the path it returns as
        /// a local file.
        /// </summary>
        private const int MZ_LOCALPATH = 1;
        private const int MZ_NATIVE = 0;
        /// <summary>
        /// Passed to mzExecuteArchival when StoreKeywords commits an update.
        /// </summary>
        private const int MZ_RETAIN = 0;

        /// <summary>
        /// Guards the double-checked first loads in Pages and Keywords, so threads reading at the
        /// same time load only once.
        /// </summary>
        private object _lock = new object();
        private KeywordList _keywords;
        /// <summary>
        /// Starts true so the first Pages read loads. loadPages clears it only after the list is
        /// built and made read-only.
        /// </summary>
        private bool _pagesNeedReload = true;
        private DocumentPageList _pages;

        private bool _logKeywordChanges = true;

        /// <summary>
        /// Reverse-API handles, with -1 meaning none; Dispose sets the query handle back to -1 once
        /// its reference is released.
        /// </summary>
        private int _queryHandle = -1;
        private int _documentHandle = -1;
        private int _connectionHandle = -1;
        /// <summary>
        /// Archive item record: its itemnum becomes the document ID, and its oiid names the
        /// document to mzUpdateArchivalByDocumentID.
        /// </summary>
        private Schema.dmaitems _dmaItem;
        private DocumentDisplayItemList _displayItems;
        private OBAPILib.IOBAPI _revApi;
        private bool _isDisposed;
        private string _dataSourceName = string.Empty;

        /// <summary>
        /// Copies the item number into ID and the type into dataObject, then adds a reference for
        /// this query to the session's counter. Dispose(bool) releases the same reference, using
        /// DocumentTypeID and the two handles.
        /// </summary>
        internal ExternalDocument(Session session, OBAPILib.IOBAPI revApi, Schema.dmaitems dma, DocumentType docType,
            int connectionHandle, int queryHandle, int documentHandle) : base(session, docType, true)
        {
            _revApi = revApi;
            _dmaItem = dma;
            ID = dma.itemnum;
            dataObject.itemtypenum = docType.ID;
            PreviousDocumentTypeID = docType.ID;

            _connectionHandle = connectionHandle;
            _documentHandle = documentHandle;
            _queryHandle = queryHandle;

            _dataSourceName = session.DataSourceName;
            ExternalReferenceCounter counter = ExternalReferenceCounter.GetExternalReferenceCounter(session);
            counter.AddRefQuery(docType.ID, revApi, connectionHandle, queryHandle);
        }

        /// <summary>
        /// The finalizer runs the same release and cache-removal steps as Dispose.
        /// </summary>
        ~ExternalDocument()
        {
            Dispose(false);
        }

        private DocumentPageList Pages
        {
            get
            {
                // The flag is tested outside the lock so later reads skip locking, and again
                // inside it so a thread that waited does not reload.
                if (_pagesNeedReload)
                {
                    lock (_lock)
                    {
                        if (_pagesNeedReload)
                        {
                            // MaximumRevisionID is always 0 here, so the page load always asks for
                            // revision 0 and the default file type.
                            loadPages(MaximumRevisionID, DefaultFileType.ID);
                        }
                    }
                }
                return _pages;
            }
        }

        public override string Name
        {
            get { return base.Name; }
            internal set
            {
                // A null or empty name is stored as UNNAMED, so a name set through here is never
                // empty.
                if (string.IsNullOrEmpty(value))
                {
                    base.Name = "UNNAMED";
                    return;
                }
                base.Name = value;
            }
        }

        public override string DecoratedName { get { return Name; } }

        public override long Institution
        {
            get { return 0; }
        }

        /// <summary>
        /// Enumerating this forces the keyword load and yields only keywords whose type is marked
        /// AutoDisplay.
        /// </summary>
        public override IEnumerable<Keyword> AutoDisplayKeywords
        {
            get
            {
                foreach (var word in Keywords)
                {
                    if (word.KeywordType.AutoDisplay)
                    {
                        yield return word;
                    }
                }
            }
        }

        private KeywordList Keywords
        {
            get
            {
                // Same double-checked pattern as Pages: the load runs at most once until
                // RefreshKeywords clears the field.
                if (_keywords == null)
                {
                    lock (_lock)
                    {
                        if (_keywords == null)
                        {
                            loadKeywords();
                        }
                    }
                }
                return _keywords;
            }
        }

        public override bool LoadMinimalRevisionInformation { get { return false; } }

        /// <summary>
        /// Reads _pages directly instead of Pages, so checking it never starts a page load.
        /// </summary>
        public override bool PagesLoaded { get { return _pages != null && _pages.Count > 0; } }

        public override bool IsCoreDocument { get { return false; } }

        public override bool IsCommitted { get { return true; } }

        public override long LatestRevisionID { get { return 0; } }

        public override long MaximumRevisionID
        {
            get { return 0; }
        }

        /// <summary>
        /// Builds a new list on every read, holding one standalone record with all loaded keywords.
        /// Both the record's keywords and the list are read-only, so editing keywords through this
        /// result is not possible.
        /// </summary>
        public override KeywordRecordList KeywordRecords
        {
            get
            {
                KeywordList kw = Keywords;
                KeywordRecordList records = new KeywordRecordList();
                KeywordRecord record = KeywordRecordType.CreateKeywordRecord(KeywordRecordType.CreateNewStandaloneKeywordRecordType(null), Session);
                record.Keywords.AddRange(kw);
                record.Keywords.MakeReadOnly();
                records.Add(record);
                records.MakeReadOnly();
                return records;
            }
        }

        /// <summary>
        /// Compares type IDs. Because requestedKeywordTypes is enumerated once per keyword, a
        /// requested ID listed twice yields the matching keyword twice.
        /// </summary>
        public override IEnumerable<Keyword> GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes)
        {
            foreach (Keyword k in Keywords)
            {
                foreach (KeywordType kt in requestedKeywordTypes)
                {
                    if (k.KeywordType.ID == kt.ID)
                    {
                        yield return k;
                    }
                }
            }
        }

        internal override long SecurityValue { get { return 0; } }

        /// <summary>
        /// Only the group number and the revision number are updated. itemtypenum and the keywords
        /// stay as they are, whatever removeInvalidKeywords says.
        /// </summary>
        internal override void SetDocumentType(DocumentType docType, bool removeInvalidKeywords)
        {
            if (docType.ID != dataObject.itemtypenum)
            {
                dataObject.itemtypegroupnum = docType.DocumentTypeGroupID;
            }
            dataObject.itrevnum = docType.RevisionID;
        }

        /// <summary>
        /// Clones unless NoClone is set, checks that the keyword's type exists on the document type
        /// unless NoValidation is set, then appends it inside a writable context, since
        /// TrySetKeywords leaves the list read-only.
        /// </summary>
        public override bool TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            if (!FlagUtility.IsFlagSet(options, KeywordCopyOptions.NoClone))
            {
                keyword = keyword.Clone() as Keyword;
            }
            if (!FlagUtility.IsFlagSet(options, KeywordCopyOptions.NoValidation))
            {
                DocumentType docType = DocumentType;
                IKeywordType keywordType = keyword.KeywordType;
                if (!verifyKeywordTypeOnDocumentType(docType, keywordType))
                {
                     // If this helper returns instead of throwing, the keyword is not added and
                     // false is reported.
                     CommonCoreGuard.ThrowOptionalInvalidOperationException(
                        string.Format("Keyword type #({0}) does not exist on document type #({1}) for document #({2})",
                        keywordType.ID, docType.ID, ID), failureOptions);
                     return false;
                }
            }
            KeywordList kws = Keywords;
            using (kws.WritableContext())
            {
                kws.Add((Keyword)keyword);
            }
            return true;
        }

        /// <summary>
        /// Replaces the whole list. _keywords is set to a fresh list first, so each TryAddKeyword
        /// call appends to it through Keywords and never starts an archive load. On the first
        /// failure, the keywords added so far are kept, the list is made read-only and false is
        /// returned.
        /// </summary>
        internal override bool TrySetKeywords(KeywordList keywords, KeywordCopyOptions copyOptions, FailureOptions options)
        {
            _keywords = new KeywordList();
            foreach (var w in keywords)
            {
                if (!TryAddKeyword(w, copyOptions, options))
                {
                    _keywords.MakeReadOnly();
                    return false;
                }
            }
            _keywords.MakeReadOnly();
            return true;
        }

        /// <summary>
        /// Flattens the keywords of every record into one read-only list, cloned unless NoClone is
        /// set, and passes it to SetKeywords.
        /// </summary>
        public override void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords, KeywordCopyOptions copyOptions)
        {
            bool doClone = !FlagUtility.IsFlagSet(copyOptions, KeywordCopyOptions.NoClone);
            KeywordList kws = new KeywordList();
            foreach (KeywordRecord kr in keywordRecords)
            {
                foreach (Keyword k in kr.Keywords)
                {
                    Keyword kwCopy = k;
                    if (doClone)
                    {
                        kwCopy = k.Clone() as Keyword;
                    }
                    kws.Add(kwCopy);
                }
            }
            kws.MakeReadOnly();
            SetKeywords(kws);
        }

        /// <summary>
        /// Does nothing: keyword changes reach the archive through StoreKeywords.
        /// </summary>
        public override void Save()
        {
        }

        /// <summary>
        /// Both of these overloads ignore the notify and refresh flags and defer to the
        /// single-argument StoreKeywords.
        /// </summary>
        internal override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties, bool notifyListeners, bool refreshKeywords)
        {
            return StoreKeywords(properties);
        }
        internal override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties, bool notifyListeners)
        {
            return StoreKeywords(properties);
        }

        /// <summary>
        /// Pushes the local keywords to the archive. mzUpdateArchivalByDocumentID opens an update
        /// for the item's oiid with the type name and the SQL-formatted document date, and its
        /// result is the update handle. Each non-blank keyword is then set by type name, blank ones
        /// are dropped from the local list, and the update is executed and always ended.
        /// </summary>
        public override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties properties)
        {
            if (ID == 0)
            {
                throw new InvalidOperationException("Cannot store keywords on document with ID of 0.");
            }
            ThrowIfActionNotAllowed(DocumentLockActions.ChangeKeywords);

            KeywordList kws = Keywords;
            DocumentType docType = DocumentType;
            string dt = DateTimeFormatUtility.ToString(this.DocumentDate, DateTimeFormat.SQL);

            int updateHandle = -1;
            bool ok = true;
            int result = -1;

            try
            {
                // If this throws, ok turns false and result stays -1, so both failure kinds reach
                // the same exception below.
                result = _revApi.mzUpdateArchivalByDocumentID(_connectionHandle, _dmaItem.oiid, docType.Name, dt, 1);
            }
            catch
            {
                ok = false;
            } 

            if (result < 0 || !ok)
            {
                throw new InvalidOperationException(string.Format("Remote system doesn't support storing keywords. Reverse API returned: ({0})", result));
            }

            try
            {
                // From here the update handle is open, and the finally block ends it even if a
                // keyword call throws.
                updateHandle = result;
                KeywordList removed = new KeywordList();
                foreach (Keyword k in kws)
                {
                    string keytype = k.KeywordType.Name;
                    string keyValue = k.GetLocalizedString();
                    // Keywords with empty text are not sent. They are collected and removed after
                    // the loop, so the list is not changed while the loop enumerates it.
                    if (String.IsNullOrEmpty(keyValue))
                    {
                        removed.Add(k);
                        continue;
                    }
                    // Date keywords are sent in SQL format and DateTime keywords in display
                    // format; every other type is sent as its localized string.
                    if (k.KeywordType.DataType == KeywordDataType.Date)
                    {
                        keyValue = DateTimeFormatUtility.ToString(k.GetValue<DateTime>(), DateTimeFormat.SQL);
                    }
                    else if (k.KeywordType.DataType == KeywordDataType.DateTime)
                    {
                        keyValue = DateTimeFormatUtility.ToString(k.GetValue<DateTime>(), DateTimeFormat.Display);
                    }
                    result = _revApi.mzSetArchivalKeyword(updateHandle, keytype, keyValue);
                }
                using (kws.WritableContext())
                {
                    foreach (Keyword k in removed)
                    {
                        kws.Remove(k);
                    }
                }
                result = _revApi.mzExecuteArchival(updateHandle, MZ_RETAIN);
            }
            finally
            {
                // Ends the update whether execution succeeded or threw, then marks the handle as
                // closed.
                if (updateHandle > -1)
                {
                    _revApi.mzEndArchival(updateHandle);
                    updateHandle = -1;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds entries only for items marked Display, each initialized from the value
        /// getValueForDisplayItem resolves, which is null when it finds none. A null or empty input
        /// leaves any earlier _displayItems in place, and DisplayItems stays null until a non-empty
        /// call.
        /// </summary>
        internal void LoadDisplayItems(List<QueryDisplayItem> displayItems)
        {
            if (displayItems != null && displayItems.Count > 0)
            {
                List<DocumentDisplayItem> items = new List<DocumentDisplayItem>(displayItems.Count);
                foreach (QueryDisplayItem qdi in displayItems)
                {
                    if (qdi.Display)
                    {
                        DocumentDisplayItem ddi = new DocumentDisplayItem(qdi);
                        object o = null;
                        getValueForDisplayItem(qdi, out o);
                        ddi.InitializeFromValue(Session, o);
                        items.Add(ddi);
                    }
                }
                _displayItems = new DocumentDisplayItemList(items);
            }
        }

        public override DocumentDisplayItemList DisplayItems { get { return _displayItems; } }

        /// <summary>
        /// Built once and cached until RefreshRevisions clears it: a single revision wrapping the
        /// loaded pages. Its revision and file type come from the first page, or fall back to
        /// revision 0 and DefaultFileType when there are no pages. Each page is then pointed at
        /// that revision's default rendition.
        /// </summary>
        public override RevisionList Revisions
        {
            get
            {
                if (_revisions == null)
                {
                    Session session = Session;
                    DocumentPageList pages = Pages;
                    long revId = this.MaximumRevisionID;
                    long fileTypeId = this.DefaultFileType.ID;
                    if (pages.Count > 0)
                    {
                        revId = pages[0].RevisionID;
                        fileTypeId = pages[0].FileTypeID;
                    }
                    Revision revision = new Revision(session, this, revId, fileTypeId);
                    revision.DefaultRendition.Pages = pages;
                    foreach (DocumentPage dp in pages)
                    {
                        dp.Rendition = revision.DefaultRendition;
                    }
                    _revisions = new RevisionList();
                    _revisions.Add(revision);
                    _revisions.MakeReadOnly();
                }
                return _revisions;
            }
        }

        public override Revision LatestRevision
        {
            get
            {
                // Suspends the ViewDocument privilege check while reading; Revisions always holds
                // the one revision built there.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                {
                    return this.Revisions.GetAt(0L);
                }
            }
        }

        public override Rendition DefaultRenditionOfLatestRevision
        {
            get
            {
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                {
                    return this.LatestRevision.DefaultRendition;
                }
            }
        }

        // Change tracking
        public override bool IsNew
        {
            get { return false; }
        }

        public override RetentionType GetRetentionType()
        {
            return RetentionType.Date;
        }

        /// <summary>
        /// The next Keywords read fetches from the archive again, so local edits not yet stored are
        /// discarded.
        /// </summary>
        public override void RefreshKeywords()
        {
            _keywords = null;
        }

        // The outside archive keeps the document's retention, signatures, revisions and links
        // itself: the queries below report that there is none here, and what would change them
        // is refused.

        public override DateTime GetDispositionDate()
        {
            return DateTime.MaxValue;
        }

        public override bool HasRetentionExpired()
        {
            return false;
        }

        public override RetentionSource GetRetentionSource()
        {
            return RetentionSource.None;
        }

        public override bool CheckRetentionExclusion()
        {
            return false;
        }

        public override bool ExcludeFromRetention(string reason)
        {
            return false;
        }

        public override bool RemoveRetentionExclusion()
        {
            return false;
        }

        public override bool MarkDynamicRetentionItemForPurge()
        {
            return false;
        }

        public override bool SetDynamicRetentionStatusToUpdate()
        {
            return false;
        }

        public override bool SetDynamicRetentionExpirationDate(DateTime newdate)
        {
            return false;
        }

        internal override DigitalSignature GetMostRecentCertificateBasedDigitalSignature()
        {
            return null;
        }

        public override DigitalSignatureList GetDigitalSignaturesByType(DigitalSignature.SignatureTypes sigType)
        {
            return new DigitalSignatureList();
        }

        public override void UpdateDigitalSignature(DigitalSignature sig, DigitalSignature.Operation op)
        {
            throw new NotSupportedException("Documents of an outside archive cannot be signed.");
        }

        public override void LinkDocumentByKeyword(Document document)
        {
            throw new NotSupportedException("Documents of an outside archive cannot be linked by keyword.");
        }

        internal override void RefreshRevisions()
        {
            _revisions = null;
        }

        internal override void AddRevision(Revision revision)
        {
            throw new NotSupportedException("Revisions cannot be added to a document of an outside archive.");
        }

        internal override Revision CreateRevision(long? fileTypeID)
        {
            throw new NotSupportedException("Revisions cannot be created for a document of an outside archive.");
        }

        internal override void DeleteKeywordsByType(DocumentType otherDocumentType)
        {
            // The index values stay in the archive, which maps them to the document type itself.
        }

        /// <summary>
        /// Only stored and returned; no other member of this class reads it.
        /// </summary>
        public override bool LogKeywordChanges { get { return _logKeywordChanges; } set { _logKeywordChanges = value; } }

        #region PrivateMethods

        /// <summary>
        /// Keyword items take the value of the first keyword of that type and leave fieldValue null
        /// if there is none, yet still return true. Attribute items map to document fields. False
        /// is returned only for an unlisted attribute or another token type.
        /// </summary>
        private bool getValueForDisplayItem(QueryDisplayItem item, out object fieldValue)
        {
            bool gotValue = true;

            fieldValue = null;
            if (item.Type == DisplayItemTokenType.Keyword)
            {
                gotValue = true;
                Keyword k;
                if (TryGetFirstKeyword(item.KeywordType, out k))
                {
                    fieldValue = k.Value;
                }
            }
            else if (item.Type == DisplayItemTokenType.Attribute)
            {
                DisplayItemAttribute diAttr = item.TokenValue;
                switch (diAttr)
                {
                    case DisplayItemAttribute.DocID:
                        fieldValue = ID; break;
                    case DisplayItemAttribute.DocName:
                        fieldValue = Name; break;
                    case DisplayItemAttribute.DocType:
                        fieldValue = DocumentType.ID; break;
                    case DisplayItemAttribute.DocDate:
                        fieldValue = DocumentDate; break;
                    case DisplayItemAttribute.StoredDate:
                        fieldValue = DateStored; break;
                    case DisplayItemAttribute.GroupID:
                        fieldValue = DocumentType.DocumentTypeGroupID; break;
                    case DisplayItemAttribute.GroupName:
                        fieldValue = DocumentType.Name; break;
                    default:
                        gotValue = false; break;
                }
            }
            else
            {
                gotValue = false;
            }

            return gotValue;
        }

        /// <summary>
        /// Looks the keyword type up by ID among the document type's keyword types.
        /// </summary>
        private bool verifyKeywordTypeOnDocumentType(DocumentType docType, IKeywordType keyType)
        {
            KeywordType type = docType.KeywordTypes.Find(keyType.ID);
            if (type != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Document ID 0 gets an empty list without calling the archive, replacing any list already
        /// held. Besides Keywords, which calls this under _lock, TryGetKeywordRecord and
        /// TryGetKeywords also call it directly.
        /// </summary>
        private void loadKeywords()
        {
            if (this.ID == 0)
            {
                _keywords = new KeywordList();
                return;
            }

            loadKeywordsForTypes(this.DocumentType.KeywordTypes);
        }

        /// <summary>
        /// First, each type defined on the document type is requested by name. If any call fails,
        /// everything read so far is discarded and the loader falls back to walking every keyword the
        /// archive returns.
        /// </summary>
        private void loadKeywordsForTypes(Meldanix.Common.Core.Keywords.KeywordTypeList keyTypes)
        {
            // Does nothing once _keywords is set, so repeated calls keep the current list.
            if (_keywords == null)
            {
                KeywordList keywords = new KeywordList();
                bool abbreviatedSuccess = true;
                foreach (KeywordType kt in keyTypes)
                {
                    string value = string.Empty;
                    int result = -1;
                    try
                    {
                        // Each type is requested by name and data type. The returned text goes
                        // through SetLocalizedString, and the keyword is added even if that text
                        // is empty, unlike in the fallback below.
                        result = _revApi.mzGetDocFormattedKeyword(_queryHandle, _documentHandle, kt.Name, (int)kt.DataType, out value);
                    }
                    catch
                    {
                        result = -1;
                    }

                    if (result < 0)
                    {
                        abbreviatedSuccess = false;
                        break;
                    }

                    Keyword kw = kt.CreateKeyword(this.Session);
                    kw.SetLocalizedString(value);
                    keywords.Add(kw);
                }

                if (!abbreviatedSuccess)
                {
                    // The fallback matches names against every keyword type of the data source,
                    // not only those on the document type, and it skips blank values and unknown
                    // names.
                    keyTypes = KeywordType.GetKeywordTypes(this.Session.DataSourceName);
                    keywords = new KeywordList();

                    string keyTypeName = string.Empty;
                    string keywordValue = null;

                    // keyTypeName is passed by ref and overwritten with the type name of each
                    // keyword the archive returns.
                    int result = _revApi.mzGetDocumentKeyword(_queryHandle, _documentHandle, MZ_FIRST, ref keyTypeName, out keywordValue);

                    // A zero result ends the walk without an error. A negative one is logged
                    // below, and the keywords read before it are kept.
                    while (result > 0)
                    {
                        KeywordType kt = keyTypes.Find(keyTypeName);
                        if (kt != null)
                        {
                            Keyword kw = KeywordType.CreateKeyword(this.Session, kt, keywordValue);
                            if (!kw.IsBlank)
                            {
                                keywords.Add(kw);
                            }
                        }
                        result = _revApi.mzGetDocumentKeyword(_queryHandle, _documentHandle, MZ_NEXT, ref keyTypeName, out keywordValue);
                    }

                    if (result < 0)
                    {
                        string e;
                        _revApi.mzTranslateError(result, out e);
                        ErrorViewerWriter.Write(result,
                            string.Format("Reverse API returned error code ({0}): {1}", result, e), LogLevel.Error);
                    }
                }

                _keywords = keywords;
            }
        }

        /// <summary>
        /// Loads every page of every file type the archive lists, then keeps only pages of the
        /// requested file type. If VerifyFileTypeID rejects that type, the first permitted type is
        /// kept instead.
        /// </summary>
        private void loadPages(long revisionId, long fileTypeId)
        {
            if (_pagesNeedReload)
            {
                _pages = new DocumentPageList();
                loadExternalPages(_pages);

                if (_pages.VerifyFileTypeID(fileTypeId))
                {
                    filterFileTypeId(fileTypeId);
                }
                else
                {
                    filterFirstFileType();
                }

                // The flag is cleared only here, so if loading or filtering throws, the next Pages
                // read starts over with a fresh list.
                _pages.MakeReadOnly();
                _pagesNeedReload = false;
            }
        }

        /// <summary>
        /// Scans pages in order and picks the type of the first page whose file type is known to
        /// the system. The page list has no pages at all falls into the throw below, just like a
        /// list with no qualifying page.
        /// </summary>
        private void filterFirstFileType()
        {
            FileTypeList rtips = FileType.GetFileTypesForSystem(Session.DataSourceName);
            long fileTypeId = 0;
            foreach (DocumentPage dp in _pages)
            {
                long pageFileTypeId = dp.FileTypeID;

                Meldanix.DisplayType dType = dp.FileType.DisplayType;
                // Fax, Graphics and Lead display types are skipped. If every page is skipped,
                // fileTypeId stays 0.
                if (dType != DisplayType.Fax &&
                    dType != DisplayType.Graphics &&
                    dType != DisplayType.Lead &&
                    rtips.Find(pageFileTypeId) != null)
                {
                    fileTypeId = pageFileTypeId;
                    break;
                }
            }

            if (fileTypeId > 0)
            {
                filterFileTypeId(fileTypeId);
            }
            else
            {
                throw new InvalidOperationException("User does not have rights to any of the renditions for this document.");
            }
        }

        /// <summary>
        /// Rebuilds _pages with only the pages of fileTypeId, in their original order. The foreach
        /// casts each entry to ExternalDocumentPage.
        /// </summary>
        private void filterFileTypeId(long fileTypeId)
        {
            DocumentPageList origPages = _pages;
            _pages = new DocumentPageList();
            foreach (ExternalDocumentPage edp in origPages)
            {
                if (edp.FileTypeID == fileTypeId)
                {
                    _pages.Add(edp);
                }
            }
        }

        /// <summary>
        /// Each details entry gives a file extension and a rendition type; extensions not known to
        /// the system are skipped. For a known one, each page arrives as a local file path, and its
        /// bytes are copied into a new temp file attached to the page. The source file is then
        /// deleted and the page is inserted at the next order.
        /// </summary>
        private void loadExternalPages(DocumentPageList pageList)
        {
            string fileExtension;
            int renditionType;
            string pageCount;
            // Numbering runs across all file types. For example, 3 TIFF pages take orders 0 to 2
            // and 3 PDF pages take 3 to 5, so keeping only the PDF pages leaves orders 3, 4 and 5.
            int pageOrder = 0;
            FileTypeList rtips = FileType.GetFileTypesForSystem(Session.DataSourceName);

            int result = _revApi.mzGetDocumentDetails(_queryHandle, _documentHandle, MZ_FIRST,
                out fileExtension, out renditionType, out pageCount);
            while (result > 0)
            {
                FileType rtip = rtips.Find(fileExtension);
                if (rtip != null)
                {
                    string pagePath = string.Empty;
                    int fileType = 0;
                    int pageResult = _revApi.mzGetDocumentPage(_queryHandle, _documentHandle, renditionType, fileExtension, MZ_FIRST,
                        MZ_LOCALPATH, MZ_NATIVE, out pagePath, out fileType);

                    while (pageResult > 0)
                    {
                        // A missing file aborts the whole load, and because _pagesNeedReload stays
                        // set, the next Pages read starts over.
                        if (!File.Exists(pagePath))
                        {
                            throw new FileNotFoundException(pagePath);
                        }
                        ExternalDocumentPage page = new ExternalDocumentPage(Session, this.ID, pageOrder, renditionType, rtip.ID, new FileInfo(pagePath).Length);
                        TempFile dataFile = CoreUtility.GetTempFileStorage(this.Session).CreateNewTempFile();

                        using (FileStream stream = new FileStream(pagePath, FileMode.Open, FileAccess.Read))
                        {
                            using (Stream tempStream = dataFile.GetStream())
                            {
                                // Copies in 1 MiB chunks until Read returns 0.
                                byte[] buffer = new byte[1048576];
                                int count = stream.Read(buffer, 0, buffer.Length);
                                while (count > 0)
                                {
                                    tempStream.Write(buffer, 0, count);
                                    count = stream.Read(buffer, 0, buffer.Length);
                                }
                            }
                        }

                        page.Data = dataFile;
                        // The archive's local copy is deleted once its bytes are in the temp file,
                        // which is now the page's data.
                        File.Delete(pagePath);
                        pageList.Insert(pageOrder++, page);

                        pageResult = _revApi.mzGetDocumentPage(_queryHandle, _documentHandle, renditionType, fileExtension, MZ_NEXT,
                            MZ_LOCALPATH, MZ_NATIVE, out pagePath, out fileType);
                    }

                    if (pageResult < 0)
                    {
                        string e;
                        _revApi.mzTranslateError(pageResult, out e);
                        ErrorViewerWriter.Write(pageResult,
                            string.Format("Reverse API returned error code ({0}): {1}", pageResult, e), LogLevel.Error);
                    }
                }

                result = _revApi.mzGetDocumentDetails(_queryHandle, _documentHandle, MZ_NEXT,
                    out fileExtension, out renditionType, out pageCount);
            }

            if (result < 0)
            {
                string e;
                _revApi.mzTranslateError(result, out e);
                ErrorViewerWriter.Write(result,
                    string.Format("Reverse API returned error code ({0}): {1}", result, e), LogLevel.Error);
            }
        }

        #endregion PrivateMethods
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the query reference once, since the handle is reset to -1, and removes this ID
        /// from the session's document cache. Dispose and the finalizer run the same steps, and any
        /// exception from them is swallowed before the object is marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                try
                {
                    if (_queryHandle > -1)
                    {
                        if (Session != null)
                        {
                            ExternalReferenceCounter refCounter = ExternalReferenceCounter.GetExternalReferenceCounter(Session);
                            if (refCounter != null)
                            {
                                refCounter.ReleaseQuery(this.DocumentTypeID, _connectionHandle, _queryHandle);
                            }
                        }
                        _queryHandle = -1;
                    }

                    ExternalDocumentCache cache = ExternalDocumentCache.GetExternalDocumentCache(Session);
                    if (cache != null)
                    {
                        cache.RemoveDocument(this.ID);
                    }
                }
                catch { }
                _isDisposed = true;
            }
        }

        #endregion
        
        #region ISerializable and IWriteableKeywordObject Members
        /// <summary>
        /// Reloads keywords if needed and always returns the one combined record, whatever record
        /// type or instance ID is asked for.
        /// </summary>
        public override bool TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out KeywordRecord keywordRecord)
        {
            loadKeywords();
            keywordRecord = KeywordRecords[0];
            return true;
        }
        /// <summary>
        /// Returns a filter that runs lazily, and reports true even when no keyword matches.
        /// </summary>
        public override bool TryGetKeywords(Meldanix.Keywords.IKeywordType keywordType, FailureOptions options, out IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywordList)
        {
            loadKeywords();
            keywordList = GetKeywordsOfType(keywordType);
            return true;
        }
        #endregion ISerializable and IWriteableKeywordObject Members
        /// <summary>
        /// Reads _keywords directly without loading them, and matches types with Equals rather than
        /// by ID.
        /// </summary>
        private IEnumerable<Keyword> getKeywords(KeywordType keywordType)
        {
            foreach (var k in _keywords)
            {
                if (k.KeywordType.Equals(keywordType))
                {
                    yield return k;
                }
            }
        }
    }
}
