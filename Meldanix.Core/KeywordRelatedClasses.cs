/*
 * Adapts a Folder or a Document to the IKeywordPackageCallback interface so keyword handling can
 * read its keyword types, session, ID and new state through one generic base class. Each subclass
 * supplies the container's name, query type and modified date, and says whether keyword changes
 * are logged. It also turns KeywordHistory items into folder or document audit entries, which are
 * saved as one list to the session's data source. A static class adds internal extension methods
 * on KeywordType that forward to existing keyword and value factories.
 */
using System;
using Meldanix.Keywords;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Audit;

namespace Meldanix.Core
{
    /// <summary>
    /// T must be a keyword container with session and data state, so one base class can read the
    /// container's type container, session, ID and IsNew state for both folders and documents.
    /// </summary>
    abstract class KeywordPackageCallback<T> : IKeywordPackageCallback where T : IKeywordContainer, ICoreSessionState, Meldanix.Data.IDataState
    {
        private T _callback;

        internal KeywordPackageCallback(T obj)
        {
            _callback = obj;
        }

        public abstract string ContainerName
        {
            get;
        }
        public abstract DateTime ModifiedDate
        {
            get;
        }
        public abstract KeyQueryType QueryType
        {
            get;
        }
        protected T Callback
        {
            get { return _callback; }
        }

        #region IKeywordPackageCallback Members

        public abstract void LogKeywordHistory(KeywordHistory history);

        public abstract bool LogHistory
        {
            get;
        }
        public KeywordTypeList KeywordTypes
        {
            get
            {
                return (KeywordTypeList)_callback.KeywordTypeContainer.KeywordTypes;
            }
        }
        public KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                return (KeywordRecordTypeList)_callback.KeywordTypeContainer.KeywordRecordTypes;
            }
        }
        public IKeywordTypeContainer KeywordTypeContainer
        {
            get { return _callback.KeywordTypeContainer; }
        }
        public ISession Session
        {
            get { return _callback.Session; }
        }
        public long ID
        {
            get { return _callback.ID; }
        }
        /// <summary>
        /// Always true for these containers.
        /// </summary>
        public bool CanLoadTypes
        {
            get { return true; }
        }
        public bool IsNew
        {
            get { return _callback.IsNew; }
        }
        /// <summary>
        /// Each call creates a new data access object bound to the container's current session.
        /// </summary>
        public IKeywordDataAccess NewKeywordDataAccess()
        {
            return new Meldanix.Core.Data.KeywordDataAccess(_callback.Session);
        }

        #endregion
    }

    class FolderKeywordPackageCallback : KeywordPackageCallback<Folder>
    {
        internal FolderKeywordPackageCallback(Folder f)
            : base(f)
        {
        }
        public override string ContainerName
        {
            get { return "Folder"; }
        }
        public override KeyQueryType QueryType
        {
            get { return KeyQueryType.FolderKeys; }
        }
        public override DateTime ModifiedDate
        {
            get { return Callback.FolderModifiedDate; }
        }
        public override bool LogHistory
        {
            get { return Callback.LogKeywordChanges; }
        }
        /// <summary>
        /// The folder's AutoName runs before any audit entry is built. Items with an empty value
        /// are skipped, and the rest are collected and saved together to the session's data source.
        /// </summary>
        public override void LogKeywordHistory(KeywordHistory history)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(history, "history");

            Callback.AutoName();

            TransactionLogAuditEntryList list = new TransactionLogAuditEntryList();
            foreach (KeywordHistoryItem histItem in history)
            {
                if (histItem.Value.Length > 0)
                {
                    // An event other than Add or Delete throws before Save, so none of the
                    // collected entries from this history are saved.
                    list.Add(createFolderEntry(histItem, histItem.Event));
                }
            }
            list.Save(Session.DataSourceName);
        }

        /// <summary>
        /// Maps Add and Delete history events to folder keyword added or deleted audit entries,
        /// each carrying the folder, keyword type and value.
        /// </summary>
        private TransactionLogAuditEntry createFolderEntry(KeywordHistoryItem histItem, KeywordHistoryItem.KeywordAuditEntry kwdEvent)
        {
            switch (kwdEvent)
            {
                case KeywordHistoryItem.KeywordAuditEntry.Add:
                    FolderKeywordAdded fentry = AuditEntry.NewEntry<FolderKeywordAdded>(Session as Session);
                    fentry.Folder = Callback;
                    fentry.KeywordType = histItem.KeywordType;
                    fentry.KeywordValue = histItem.Value;
                    return fentry;
                case KeywordHistoryItem.KeywordAuditEntry.Delete:
                    FolderKeywordDeleted dentry = AuditEntry.NewEntry<FolderKeywordDeleted>(Session as Session);
                    dentry.Folder = Callback;
                    dentry.KeywordType = histItem.KeywordType;
                    dentry.KeywordValue = histItem.Value;
                    return dentry;
                default:
                    throw new ArgumentException("Keyword Event invalid for Folders.");
            }
        }
    }
    class DocumentKeywordPackageCallback : KeywordPackageCallback<Document>
    {
        internal DocumentKeywordPackageCallback(Document d)
            : base(d)
        {
        }
        public override string ContainerName
        {
            get { return "Document"; }
        }
        public override KeyQueryType QueryType
        {
            get { return KeyQueryType.DocumentKeys; }
        }
        public override DateTime ModifiedDate
        {
            get { return Callback.DocumentDate; }
        }
        public override bool LogHistory
        {
            get { return Callback.LogKeywordChanges; }
        }

        /// <summary>
        /// Same flow as the folder version: the document is auto-named, items with empty values are
        /// skipped, and the remaining entries are saved in one batch to the session's data source.
        /// </summary>
        public override void LogKeywordHistory(KeywordHistory history)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(history, "history");

            Callback.AutoName();

            TransactionLogAuditEntryList list = new TransactionLogAuditEntryList();
            foreach (KeywordHistoryItem histItem in history)
            {
                if (histItem.Value.Length > 0)
                {
                    list.Add(createDocumentEntry(histItem, histItem.Event));
                }
            }
            list.Save(Session.DataSourceName);
        }

        /// <summary>
        /// Maps Add and Delete events to document keyword audit entries, and any other event throws
        /// ArgumentException.
        /// </summary>
        private TransactionLogAuditEntry createDocumentEntry(KeywordHistoryItem histItem, KeywordHistoryItem.KeywordAuditEntry kwdEvent)
        {
            switch (kwdEvent)
            {
                case KeywordHistoryItem.KeywordAuditEntry.Add:
                    DocumentKeywordAdded dentry = AuditEntry.NewEntry<DocumentKeywordAdded>(Session as Session);
                    dentry.Document = Callback;
                    dentry.KeywordType = histItem.KeywordType;
                    dentry.KeywordValue = histItem.Value;
                    return dentry;
                case KeywordHistoryItem.KeywordAuditEntry.Delete:
                    DocumentKeywordDeleted ddentry = AuditEntry.NewEntry<DocumentKeywordDeleted>(Session as Session);
                    ddentry.Document = Callback;
                    ddentry.KeywordType = histItem.KeywordType;
                    ddentry.KeywordValue = histItem.Value;
                    return ddentry;
                default:
                    throw new ArgumentException("Keyword Event invalid for Documents.");
            }
        }

        public Document Document
        {
            get { return Callback; }
        }
    }

    /// <summary>
    /// Internal use only... to be used by HandShake, AR Web and Core Classes
    /// </summary>
    static class KeywordRelatedExtensionMethods
    {
        /// <summary>
        /// Forwards to the static KeywordType factory, which creates a new keyword of this type for
        /// the session.
        /// </summary>
        internal static Meldanix.Common.Core.Keywords.Keyword CreateKeyword(this KeywordType keywordType, Session session)
        {
            return KeywordType.CreateKeyword(session, keywordType);
        }

        /// <summary>
        /// Creates a keyword of this type that holds the given value.
        /// </summary>
        internal static Meldanix.Common.Core.Keywords.Keyword CreateKeyword(this KeywordType keywordType, Session session, IKeywordValue keywordValue)
        {
            return Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(session, keywordType, keywordValue);
        }

        /// <summary>
        /// Forwards to the static KeywordType factory, which creates a value object for this type.
        /// </summary>
        internal static IKeywordValue CreateKeywordValue(this KeywordType keywordType, Session session)
        {
            return KeywordType.CreateKeywordValue(session, keywordType);
        }

        internal static ICurrencyFormat GetCurrencyFormat(this KeywordType keywordType, Session session)
        {
            return keywordType.GetCurrencyFormat(session);
        }
    }
}
