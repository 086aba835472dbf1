/*
 * Wraps document, revision and rendition lookups and keyword edits for service calls, and keeps a
 * process-wide registry of sessions. Document lookups go through getDocument, which reads a
 * per-session dictionary stored under CacheKeys.DocumentCacheKey and suspends document query
 * security checks while it fetches, but only when the session has an automation context.
 * GetRevision and GetRendition build on that lookup. Keyword edits arrive as a modification
 * package Element holding lists of keyword actions and of removed, set and added records. Each
 * keyword in them is deserialized and checked against security masking, then applied to a keyword
 * container before the document or folder is stored. SessionCache holds sessions by ID under a
 * lock and drops each one when its SessionDisconnected event fires.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Keysets;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using SchemaName = FenteLor;
using Meldanix.Unity;
using Meldanix.Keywords;
using System.Data.Common;
using Meldanix.Data.Legacy;
using IKeywordContainer = Meldanix.Keywords.IKeywordContainer;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core.Unity.Services
{
    public static class ServiceUtility
    {
        #region Override Methods
        /// <summary>
        /// Returns true only when UnityAutomationContext has a context for this session.
        /// getDocument uses the result to decide whether document query security checks are
        /// suspended.
        /// </summary>
        public static bool GetOverrideSecurity(Session session)
        {
            if (UnityAutomationContext.GetSessionContext(session) != null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Document Methods
        public static Document GetDocument(Session session, long documentID)
        {
            return getDocument(session, documentID, true);
        }

        public static Document GetDocument(Session session, long documentID, bool checkCache)
        {
            return getDocument(session, documentID, checkCache);
        }

        /// <summary>
        /// Runs both the cache read and the database fetch inside the optional security override. A
        /// cache miss falls back to Document.FromID, but the fetched document is not put into the
        /// cache here. Passing checkCache = false always goes to the database.
        /// </summary>
        private static Document getDocument(Session session, long documentID, bool checkCache)
        {
            Document document = null;
            // GetDocumentQueryOverride returns null when there is no override, and a using
            // statement on a null resource simply skips disposal. The block is therefore valid in
            // both cases.
            using (GetDocumentQueryOverride(session, GetOverrideSecurity(session)))
            {
                if (!checkCache || !TryGetDocumentFromCache(session, documentID, out document))
                {
                    document = Document.FromID(session, documentID);
                }
            }
            return document;
        }

        /// <summary>
        /// Returns the scope whose disposal ends the suspended checks. Callers must dispose it, as
        /// getDocument does through using.
        /// </summary>
        private static IDisposable GetDocumentQueryOverride(Session session, bool overridesecurity)
        {
            if (overridesecurity)
                return session.Security.OverrideDocumentQuerySecurityChecks();

            return null;
        }

        /// <summary>
        /// Returns false with a null document when the session has no document dictionary yet, as
        /// well as when the ID is missing from it.
        /// </summary>
        private static bool TryGetDocumentFromCache(Session session, long documentID, out Document document)
        {
            bool matchFound = false;
            document = null;

            Dictionary<long, Document> dictionary;

            if (session.Cache.TryGetItem(CacheKeys.DocumentCacheKey, out dictionary))
            {
                matchFound = dictionary.TryGetValue(documentID, out document);
            }

            return matchFound;
        }

        /// <summary>
        /// To be called when fetching a document outside of the normal GetDocument methods.  This will keep the session cache in sync
        /// with the database.  This shouldn't be used frequently as it's intended to append documents as opposed to being the primary way documents are added.
        /// </summary>
        internal static void AddDocumentToCache(Session session, Document doc)
        {
            if (!session.Cache.TryGetItem(CacheKeys.DocumentCacheKey, out Dictionary<long, Document> dictionary))
            {
                dictionary = new Dictionary<long, Document>();
                session.Cache.AddItem(CacheKeys.DocumentCacheKey, dictionary);
            }

            if (!dictionary.ContainsKey(doc.ID))
            {
                dictionary.Add(doc.ID, doc);
            }
        }

        /// <summary>
        /// To be called when deleting a document outside of the normal UDS flows.  This will keep the session cache in sync
        /// with the database.  This shouldn't be used frequently as it's intended to remove individual documents as opposed to being the primary way documents are removed.
        /// </summary>
        internal static void RemoveDocumentFromCache(Session session, Document doc)
        {
            if (session.Cache.TryGetItem(CacheKeys.DocumentCacheKey, out Dictionary<long, Document> dictionary))
            {
                if (dictionary.ContainsKey(doc.ID))
                {
                    dictionary.Remove(doc.ID);
                }
            }
        }
        #endregion

        #region Document/Revision/Rendition Methods
        /// <summary>
        /// Resolves the document and revision through GetRevision, which throws if either is
        /// missing, then indexes the revision's renditions by file type ID.
        /// </summary>
        public static Rendition GetRendition(Session session, long documentID, long revisionID, long fileTypeID)
        {
            Revision rev = GetRevision(session, documentID, revisionID);
            Rendition rendition = rev.Renditions[fileTypeID];

            if (rendition == null)
            {
                // The ID is cast to FileTypes only to build the message. An ID with no named
                // member prints as its number.
                throw new ArgumentException("Unable to find the requested rendition (" + ((FileTypes)fileTypeID).ToString() + ")");
            }

            return rendition;
        }
        #endregion

        #region Revision Methods
        /// <summary>
        /// Uses the cached lookup, so a document already in the session cache is reused. A missing
        /// document and a missing revision each raise ArgumentException with its own message.
        /// </summary>
        internal static Revision GetRevision(Session session, long documentID, long revisionID)
        {
            Document doc = GetDocument(session, documentID);
            if (doc == null)
            {
                throw new ArgumentException("Unable to find the requested document(" + documentID + ")");
            }

            Revision rev;
            // The view privilege check is bypassed only for the revision indexer inside this
            // block. The override ends before the null check.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocumentPrivilege))
            {
                rev =doc.Revisions[revisionID];
            }
            if (rev == null)
            {
                throw new ArgumentException("Unable to find the requested revision (" + revisionID + ")");
            }

            return rev;
        }
        #endregion

        #region Keyword Methods
        /// <summary>
        /// Checks keywords only and changes nothing. It walks the keyword action, set record and
        /// added record lists, and throws on the first security-masked keyword the user may not
        /// modify.
        /// </summary>
        internal static void VerifyKeywordContainerChanges(Session session, Element modPackage)
        {
            foreach (string str in new string[] { UnityConstants.KeywordActionsKey,
                                          UnityConstants.SetRecordsKey,
                                          UnityConstants.AddedRecordsKey })
            {
                foreach (Element childElement in (ElementList)modPackage[str])
                {
                    foreach (Element keywordElement in (ElementList)childElement.Properties[UnityConstants.KeywordsKey])
                    {
                        VerifyNotRestrictedKeyword(UnitySerializer.DeserializeKeywordInner(keywordElement, session), session);
                    }
                }
            }
        }
        /// <summary>
        /// Builds new records from the package's added-records list into keywordRecords without
        /// touching any container. Each record type is found by ID among the data source's record
        /// types rather than the document type's.
        /// </summary>
        public static void AddMIKGSToKeywordRecordList(Session session, KeywordRecordList keywordRecords, Element modPackage)
        {
            foreach (Element element in (ElementList)modPackage[UnityConstants.AddedRecordsKey])
            {
                long lType = Convert.ToInt64(element.Properties[UnityConstants.RecordTypeKey]);
                var newKeywordRecord = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(lType).CreateKeywordRecord(session);

                foreach (Element keywordElement in (ElementList)element.Properties[UnityConstants.KeywordsKey])
                {
                    Keyword keyword = UnitySerializer.DeserializeKeywordInner(keywordElement, session);
                    VerifyNotRestrictedKeyword(keyword, session);
                    newKeywordRecord.SetKeyword(keyword);
                }

                keywordRecords.Add(newKeywordRecord);
            }
        }
        /// <summary>
        /// Looks only at Add actions and reads just the first keyword of each. It groups the
        /// keywords into records and appends each record to keywordRecords when it is first
        /// created.
        /// </summary>
        public static void AddStandaloneAndSIKGSToKeywordRecordList(Session session, DocumentType docType, KeywordRecordList keywordRecords, Element modPackage)
        {
            // Holds one record shared by every single-instance keyword in the package. It is
            // created from the record type of the first single-instance keyword met.
            KeywordRecord singleInstanceKeywordRecord = null;
            // Holds one record per standalone record type, so several keywords of the same type
            // end up in one record.
            Dictionary<KeywordRecordType, KeywordRecord> standaloneKeywordRecords = new Dictionary<KeywordRecordType, KeywordRecord>();

            foreach (Element childElement in (ElementList)modPackage[UnityConstants.KeywordActionsKey])
            {
                KeywordActionType actionType = (KeywordActionType)Convert.ToInt64(childElement.Properties[UnityConstants.KeywordActionTypeKey]);
                if (actionType == KeywordActionType.Add)
                {
                    Keyword keyword = UnitySerializer.DeserializeKeywordInner((Element)((ElementList)childElement.Properties[UnityConstants.KeywordsKey])[0], session);
                    // The keyword type must belong to one of docType's record types, otherwise the
                    // next check throws.
                    KeywordRecordType keywordRecordType = (KeywordRecordType)docType.KeywordRecordTypes.IsKeywordTypePresent(keyword.KeywordType);
                    if (keywordRecordType == null)
                    {
                        throw new InvalidOperationException(string.Format("Keyword type #({0}) was not found for document type #({1}).", keyword.KeywordType.ID, docType.ID));
                    }
                    VerifyNotRestrictedKeyword(keyword, session);
                    // Example: Add A and Add B of standalone type S1, then Add C of a
                    // single-instance type. This yields two records: one S1 record with A and B
                    // set, and one single-instance record to which C is added.
                    switch (keywordRecordType.Type)
                    {
                        case KeywordStorageType.Standalone:
                            if (!standaloneKeywordRecords.TryGetValue(keywordRecordType, out var standaloneKeywordRecord))
                            {
                                standaloneKeywordRecord = keywordRecordType.CreateKeywordRecord(session);
                                standaloneKeywordRecords.Add(keywordRecordType, standaloneKeywordRecord);
                                keywordRecords.Add(standaloneKeywordRecord);
                            }
                            standaloneKeywordRecord.SetKeyword(keyword);
                            break;
                        case KeywordStorageType.SingleInstance:
                            if (singleInstanceKeywordRecord == null)
                            {
                                singleInstanceKeywordRecord = keywordRecordType.CreateKeywordRecord(session);
                                keywordRecords.Add(singleInstanceKeywordRecord);
                            }
                            singleInstanceKeywordRecord.AddKeyword(keyword);
                            break;
                        default:
                            throw new InvalidOperationException(string.Format("Keyword type #({0}) is not a standalone or single instance keyword group in document type #({1}).", keyword.KeywordType.ID, docType.ID));
                    }
                }
            }
        }
        /// <summary>
        /// Applies the package to the container in a fixed order: keyword actions, removed records,
        /// set records, added records. An exception part way through leaves the earlier steps
        /// applied to kc in memory.
        /// </summary>
        internal static void SaveKeywordContainerChanges(Session session, IKeywordContainer kc, Element modPackage)
        {
            var actions = new List<KeywordAction>();

            //Do requested keyword actions
            foreach (Element childElement in (ElementList)modPackage[UnityConstants.KeywordActionsKey])
            {
                KeywordActionType kat = (KeywordActionType)Convert.ToInt64(childElement.Properties[UnityConstants.KeywordActionTypeKey]);
                ElementList kws = (ElementList)childElement.Properties[UnityConstants.KeywordsKey];
                // The first keyword is the new value. An optional second keyword is the old value,
                // which Update removes.
                var v1 = UnitySerializer.DeserializeKeywordInner((Element)kws[0], session);
                VerifyNotRestrictedKeyword(v1, session);

                Keyword v2 = null;
                if (kws.Count > 1)
                    v2 = UnitySerializer.DeserializeKeywordInner((Element)kws[1], session);

                doKeywordAction(kc, v1, v2, kat);
            }
            long lRecordID;
            long lRecordType;
            //Remove RemovedRecords
            foreach (Element element in (ElementList)modPackage[UnityConstants.RemovedRecordsKey])
            {
                lRecordID = Convert.ToInt64(element.Properties[UnityConstants.RecordIDKey]);
                lRecordType = Convert.ToInt64(element.Properties[UnityConstants.RecordTypeKey]);

                // A fresh record carrying only this type and ID is passed to
                // TryRemoveKeywordRecord to identify which existing record to remove.
                KeywordRecord kcr = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(lRecordType).CreateKeywordRecord(session);
                kcr.ID = lRecordID;

                if (!kc.TryRemoveKeywordRecord(kcr))
                {
                    throw new InvalidOperationException("Could not remove KeywordRecord Type: " + lRecordType.ToString() + " with ID: " + lRecordID.ToString());
                }
            }

            //Replace SetRecords
            foreach (Element element in (ElementList)modPackage[UnityConstants.SetRecordsKey])
            {
                lRecordID = Convert.ToInt64(element.Properties[UnityConstants.RecordIDKey]);
                lRecordType = Convert.ToInt64(element.Properties[UnityConstants.RecordTypeKey]);
                // Set records must already exist in the container. Their listed keywords are set
                // into the existing record in place.
                KeywordRecordType krt = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(lRecordType);
                IKeywordRecord kr = null;

                if (!kc.TryGetKeywordRecord(krt, lRecordID, out kr))
                {
                    throw new InvalidOperationException("Could not find KeywordRecord Type: " +
                        lRecordType +
                        " with ID: " +
                        lRecordID.ToString());
                }
                foreach (Element keywordElement in (ElementList)element.Properties[UnityConstants.KeywordsKey])
                {
                    Keyword keyword = UnitySerializer.DeserializeKeywordInner(keywordElement, session);
                    VerifyNotRestrictedKeyword(keyword, session);
                    ((KeywordRecord)kr).SetKeyword(keyword);
                }
            }

            //Add MIKR
            foreach (Element element in (ElementList)modPackage[UnityConstants.AddedRecordsKey])
            {
                long lType = Convert.ToInt64(element.Properties[UnityConstants.RecordTypeKey]);
                var newKeywordRecord = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(lType).CreateKeywordRecord(session);

                foreach (Element keywordElement in (ElementList)element.Properties[UnityConstants.KeywordsKey])
                {
                    var keyword = UnitySerializer.DeserializeKeywordInner(keywordElement, session);
                    VerifyNotRestrictedKeyword(keyword, session);
                    newKeywordRecord.SetKeyword(keyword);
                }

                kc.TryAddKeywordRecord(newKeywordRecord);
            }
        }
        /// <summary>
        /// Captures the name before the changes because AutoName may rename the folder from the new
        /// keywords. The folder itself is stored only when string.Compare reports a different name;
        /// keywords are always stored.
        /// </summary>
        internal static void SaveFolderKeywordChanges(Session session, Folder folder, Element modPackage)
        {
            string oldName = folder.Name;
            SaveKeywordContainerChanges(session, folder, modPackage);

            folder.StoreKeywords();
            folder.AutoName();

            if (string.Compare(oldName, folder.Name) != 0)
            {
                folder.StoreFolder();
            }

        }

        /// <summary>
        /// Uses default storage properties for callers that have only a document.
        /// </summary>
        internal static void SaveDocumentKeywordChanges(Session session, Document doc, Element modPackage)
        {
            saveDocumentKeywordChanges(session, doc, new DocumentStorageProperties(), modPackage);
        }
        internal static void SaveDocumentKeywordChanges(Session session, DocumentStorageProperties docStorageProperties, Element modPackage)
        {
            saveDocumentKeywordChanges(session, docStorageProperties.DocumentProperties.Document, docStorageProperties, modPackage);
        }
        /// <summary>
        /// Stores the document's keywords after applying the package. A restricted-keyword hash
        /// travels with them in RestrictedKeywordsHash.
        /// </summary>
        static void saveDocumentKeywordChanges(Session session, Document document, DocumentStorageProperties docStorageProperties, Element modPackage)
        {
            // Hash of the restricted keyword data before any change. It is used to detect edits to
            // hidden or read-only keywords.
            string oldKeywordHash = HashedKeywordDataUtility.CreateHashedKeywordData(session, document.DocumentType, document.KeywordRecords, HashedKeywordDataOptions.Restricted);

            SaveKeywordContainerChanges(session, document, modPackage);

            docStorageProperties.KeywordProperties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.All;
            // Only when keyword sets are expanded is the hash recomputed, and a user without
            // restricted keyword access then rejected if it changed.
            if (docStorageProperties.KeywordProperties.ExpandKeywordSets)
            {
                if (!session.PrivilegeProvider.CanAccessRestrictedKeywords(document.DocumentType))
                {
                    string newKeywordHash = HashedKeywordDataUtility.CreateHashedKeywordData(session, document.DocumentType, document.KeywordRecords, HashedKeywordDataOptions.Restricted);
                    if (!oldKeywordHash.Equals(newKeywordHash, StringComparison.InvariantCulture))
                    {
                        throw new KeywordAccessException(string.Format("This session does not have Access Restricted Keyword Privileges which is required to create/modify hidden and/or readonly keywords"));
                    }
                }

                DocumentTypeProperties docTypeProperties = DocumentTypeProperties.GetDocumentTypeProperties(document.DocumentType);
                KeysetExpansionProperties keyExProperties = new KeysetExpansionProperties(
                    docTypeProperties.KeysetID, true, -1L, "0", Meldanix.Common.Core.KeysetExpansionOptions.DynamicOnly);

                // After expansion the hash is taken again, so the stored value reflects the
                // expanded keywords. Without expansion the stored hash stays the pre-change value.
                Keyset.ExpandKeysets(session, document, keyExProperties);
                oldKeywordHash = HashedKeywordDataUtility.CreateHashedKeywordData(session, document.DocumentType, document.KeywordRecords, HashedKeywordDataOptions.Restricted);
            }

            docStorageProperties.KeywordProperties.RestrictedKeywordsHash = oldKeywordHash;
            StorageHandler.StoreKeywordsOnDocument(session, document, docStorageProperties);
        }

        /// <summary>
        /// Only standalone and single-instance keywords can be edited through actions. A keyword
        /// whose record type is missing, multi-instance or unknown throws before any change.
        /// Multi-instance keywords are handled through the record lists instead.
        /// </summary>
        static void doKeywordAction(IKeywordContainer kc, Keyword newValue, Keyword oldValue, KeywordActionType kat)
        {
            var krt = findRecord(kc, newValue);
            if (krt == null || krt.Type == KeywordStorageType.MultiInstance || krt.Type == KeywordStorageType.Unknown)
                throw new InvalidOperationException("Invalid KeywordRecordType.");

            // What action to perform with the Keywords
            switch (kat)
            {
                case KeywordActionType.Add:
                    kc.AddKeyword(newValue);
                    return;

                case KeywordActionType.Remove:
                    kc.TryRemoveKeyword(newValue);
                    return;

                // Update removes the old value before adding the new one.
                case KeywordActionType.Update:
                    kc.TryRemoveKeyword(oldValue);
                    kc.AddKeyword(newValue);
                    return;
            }
        }

        /// <summary>
        /// A null keyword passes silently. For a security-masked keyword type, the session's user
        /// needs the UnitySecurityMasking privilege or an InvalidOperationException is thrown.
        /// </summary>
        internal static void VerifyNotRestrictedKeyword(Keyword keyword, Session session)
        {
            if (keyword == null)
            {
                return;
            }

            if (keyword.KeywordType.IsSecurityMasked)
            {
                if (!User.AccessPermissions(session, ClientPrivilege.UnitySecurityMasking))
                {
                    throw new InvalidOperationException("Keyword Type ID " + keyword.KeywordType.ID + " cannot be modified by the current user.");
                }
            }
        }

        /// <summary>
        /// Looks up, in the container's keyword type container, the record type holding this
        /// keyword's type. Returns null when the out value is null, which doKeywordAction rejects.
        /// </summary>
        static KeywordRecordType findRecord(IKeywordContainer kc, Keyword keyword)
        {
            Meldanix.Keywords.IKeywordRecordType krt;
            KeywordRecordType.GetKeywordRecordTypeForKeywordType(kc.KeywordTypeContainer, keyword.KeywordType, out krt);
            return (KeywordRecordType)krt;
        }

        /// <summary>
        /// Bundles an action type with its new and old keyword.
        /// </summary>
        private struct KeywordAction
        {
            internal ServiceUtility.KeywordActionType KeywordActionType;
            internal Keyword NewKeyword;
            internal Keyword OldKeyword;

            internal KeywordAction(Keyword keyword, Keyword oldValue, ServiceUtility.KeywordActionType type)
            {
                this.NewKeyword = keyword;
                this.OldKeyword = oldValue;
                this.KeywordActionType = type;
            }
        }

        /// <summary>
        /// The package supplies these as integers converted with Convert.ToInt64, so by declaration
        /// order 0 means Add, 1 Remove and 2 Update.
        /// </summary>
        enum KeywordActionType
        {
            Add,
            Remove,
            Update
        }
        #endregion

        #region Get Cached Assets
        /// <summary>
        /// A missing document is returned as null. Only a document whose status is Deleted throws.
        /// </summary>
        internal static Document GetDocumentByIDWithDeletedCheck(Session session, long docID)
        {
            Document doc = GetDocument(session, docID);
            if (doc != null)
            {
                if (doc.Status == DocumentStatus.Deleted)
                {
                    throw new InvalidOperationException("Cannot change a document that is deleted.");
                }
            }
            return doc;
        }
        #endregion

        #region Security Methods
        //Check the Org Chart product permission.
        internal static void VerifyOrgChartProductRights(Session session)
        {
            // Returns normally when the privilege is present. Otherwise it throws
            // SessionDoesNotHaveRightsException.
            if (!User.AccessPermissions(session, ClientPrivilege.SystemAdminClientOrgChartEntry))
            {
                throw new SessionDoesNotHaveRightsException("You do not have sufficient permissions for OrgChart or Role operations");
            }
        }
        #endregion

        #region Session

        internal static void RequireSession(Session session)
        {
        }


        #endregion
    }

    #region Session Cache

    /// <summary>
    /// Manages keeping track of all of the Services sessions.  This will ensure that Service sessions are
    /// cleaned up when the user logs out as opposed to being cleaned up by the session timing out internally 
    /// within Service.
    /// </summary>
    internal static class SessionCache
    {

        #region Members

        /// <summary>
        /// Guards every read and write of _sessionCache, which is shared by all threads in the
        /// process.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// Sessions keyed by session.ID.
        /// </summary>
        private static Dictionary<string, Session> _sessionCache = new Dictionary<string, Session>();

        #endregion

        #region Methods

        /// <summary>
        /// Returns true for any non-null session, whether or not its ID was already stored, and
        /// false for null. The disconnect handler is attached outside the lock.
        /// </summary>
        internal static bool AddSession(Session session)
        {
            if (session != null)
            {
                lock (_lock)
                {
                    if (!(_sessionCache.ContainsKey(session.ID)))
                    {
                        _sessionCache.Add(session.ID, session);
                    }
                }

                session.SessionDisconnected += session_SessionDisconnected;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs when a session disconnects and removes it by ID, so the registry does not keep
        /// sessions that have ended.
        /// </summary>
        private static void session_SessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            if (e.Session != null)
            {
                RemoveSession(e.Session.ID);
            }
        }

        /// <summary>
        /// Blank IDs are ignored. The handler is detached only when the ID was found, and that
        /// happens after the lock is released.
        /// </summary>
        internal static void RemoveSession(string sessionID)
        {
            if (!string.IsNullOrWhiteSpace(sessionID))
            {
                Session session;
                lock (_lock)
                {
                    if (_sessionCache.TryGetValue(sessionID, out session))
                    {
                        _sessionCache.Remove(sessionID);
                    }
                }

                if (session != null)
                {
                    session.SessionDisconnected -= session_SessionDisconnected;
                }
            }
        }

        /// <summary>
        /// Returns null for a blank ID or an ID that is not registered.
        /// </summary>
        internal static Session GetSession(string sessionID)
        {
            Session session = null;
            if (!string.IsNullOrWhiteSpace(sessionID))
            {
                lock (_lock)
                {
                    _sessionCache.TryGetValue(sessionID, out session);
                }
            }
            return session;
        }

        #endregion
    }
    #endregion
}
