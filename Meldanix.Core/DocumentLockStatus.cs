/*
 * Holds a document's lock state, as filled in by code inside the assembly: a lock kind in Status
 * plus the lock records that may go with it. UserWithLock reads only the record that matches
 * Status and resolves its user ID through the cached user list for the session's data source. The
 * explicit interface member returns that same result. The document is fixed at construction and
 * supplies the session used for every lookup.
 */
using System;

namespace Meldanix.Core
{    
    public class DocumentLockStatus : Meldanix.IDocumentLockStatus
    {
        private Meldanix.DocumentLock _status;
        private long? _docLockUserID;
        private LockableItem _docCheckoutLock;
        private CheckOutItemPersistent _persistentLock;
        private LockableItemList _lockableItems;
        private Document _document;

        /// <summary>
        /// Only the document is stored. Status starts at the enum's zero value and every lock field
        /// stays null until internal code sets it.
        /// </summary>
        internal DocumentLockStatus(Document document) 
        {
            this.Document = document;
        }

        public Meldanix.DocumentLock Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        public long? DocLockUserID
        {
            get { return _docLockUserID; }
            internal set { _docLockUserID = value; }
        }

        public LockableItem DocCheckoutLock
        {
            get { return _docCheckoutLock; }
            internal set { _docCheckoutLock = value; }
        }

        public CheckOutItemPersistent PersistentLock
        {
            get { return _persistentLock; }
            internal set { _persistentLock = value; }
        }

        public LockableItemList LockableItems
        {
            get { return _lockableItems; }
             internal set { _lockableItems = value; }
        }

        public Document Document
        {
            get { return _document; }
            private set { _document = value; }
        }

        public Session Session
        {
            // A null document given to the constructor makes this getter, and so every
            // UserWithLock lookup, throw.
            get { return this.Document.Session; }
        }

        public System.DateTime? LockTime { get; internal set; }

        /// <summary>
        /// Returns the user holding the lock for the current status, or null if no lock data is
        /// set. For CheckedOutFlagged, only the first lockable item's user is used.
        /// </summary>
        public UserInfo UserWithLock
        {
            get
            {
                UserInfo userWithLock = null;
                // Only the record for the current kind is read. For example, Status User with just
                // DocCheckoutLock set yields null, and any Status value not listed here also
                // yields null.
                switch (Status)
                {
                    case Meldanix.DocumentLock.User:
                        if (DocLockUserID.HasValue)
                            userWithLock = Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(DocLockUserID.Value);
                        break;
                    case Meldanix.DocumentLock.CheckedOut:
                    // CheckedOut and Compound share one path and both read DocCheckoutLock.
                    case Meldanix.DocumentLock.Compound:
                        if (DocCheckoutLock != null)
                            userWithLock = Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(DocCheckoutLock.UserID);
                        break;
                    case Meldanix.DocumentLock.Persistent:
                        if (PersistentLock != null)
                            userWithLock = Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(PersistentLock.UserID);
                        break;
                    case Meldanix.DocumentLock.CheckedOutFlagged:
                        if (LockableItems != null && LockableItems.Count > 0)
                        {
                            LockableItem lock1 = LockableItems[0];
                            userWithLock = Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(lock1.UserID);
                        }
                        break;
                }
                return userWithLock;
            }
        }

        /// <summary>
        /// Satisfies the interface's IUserInfo return type, while the public property keeps the
        /// concrete UserInfo type.
        /// </summary>
        IUserInfo IDocumentLockStatus.UserWithLock 
        { 
            get
            {
                return this.UserWithLock;
            }
        }

        /// <summary>
        /// UserWithLock never reads this value, so setting it alone does not change which user is
        /// reported.
        /// </summary>
        public DocLockLockTypes DocLockLocks { get; internal set; }
    }
}
