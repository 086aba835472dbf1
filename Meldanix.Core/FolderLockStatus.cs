using Meldanix.Types;

namespace Meldanix.Core {
    /// <summary>
    /// This class holds information for determining the status of a Folder, or rather the status of a
    /// Unique ID and DataSourceName that points to a Folder.
    /// </summary>
    public class FolderLockStatus {
        /// <summary>
        /// When setting up the status, the users will need to decide upon actions for the
        /// following:
        /// </summary>
        /// <list type="number">
        /// <item>
        /// FolderLockObtained: The current session wants a lock and the Lock status
        /// was set to indicate that. 
        /// </item>
        /// <item>
        /// FolderLock: Another user currently has a lock on the folder, and the LockableItem information is
        /// made available, so the client can determine what the next step should be.
        /// </item>
        /// <item>
        /// FolderLockSameSession: This was indicated as a lock for the same session as the current session. 
        /// </item>
        /// </list>
        public enum FolderLock : long {
            /// <summary>
            /// The Current session has secured a lock successfully
            /// </summary>
            FolderLockObtained = 0,
            /// <summary>
            /// Another user currently has a lock on the Folder
            /// </summary>
            FolderLock = 1,
            /// <summary>
            /// The lock is present, but it belongs to the session making the request
            /// </summary>
            FolderLockSameSession = 2,
            FolderLockSuccess = 3,
            // The Canvas services' names: the lock this session already holds (its keyword lock), and
            // a lock another holds.
            LockedByCurrentUser = FolderLockSameSession,
            KeywordLock = FolderLockSameSession,
            LockedByOtherUser = FolderLock,
        }

        /// <summary>
        /// Defaults to FolderLockObtained (0) until Status is set, since the constructor never
        /// assigns it.
        /// </summary>
        private FolderLock _status;
        private LockableItem _lockableItem;
        private Folder _folder;

        /// <summary>
        /// Only the folder is set here; Status and LockableItem are filled in afterwards by code in
        /// this assembly.
        /// </summary>
        internal FolderLockStatus(Folder folder) {
            Folder = folder;
        }

        /// <summary>
        /// The status of the lock on a Folder
        /// </summary>
        public FolderLock Status {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// In the event that a lock is set on a Folder, information on who set the lock is
        /// made available here. If the current user is the one who has applied the lock, then
        /// this attribute will be <code>null.</code>
        /// </summary>
        public LockableItem LockableItem {
            get { return _lockableItem; }
            internal set { _lockableItem = value; }
        }

        /// <summary>
        /// The Folder whose lock status this is
        /// </summary>
        public Folder Folder {
            get { return _folder; }
            // Private so the folder a status belongs to stays fixed once the status is built.
            private set { _folder = value; }
        }

        /// <summary>
        /// The Session refrenced within this object
        /// </summary>
        public Session Session {
            get {
                // Throws NullReferenceException if this status was built with a null folder.
                return Folder.Session;
            }
        }

        /// <summary>
        /// The UserInfo from the LockableItem (if set)
        /// </summary>
        public UserInfo UserWithLock {
            // Null is returned when the status is FolderLockObtained, when no LockableItem is
            // attached, or when the cached lookup returns null.
            get {
                UserInfo ret = null;

                switch (Status) {
                    case FolderLockStatus.FolderLock.FolderLock:
                    // A same-session lock still resolves the holder, so a caller can tell who
                    // holds a lock even when it is its own session.
                    case FolderLockStatus.FolderLock.FolderLockSameSession:
                        if (_lockableItem != null) {
                            // The lookup goes to the user cache for the folder's data source,
                            // keyed by the user ID on the lock.
                            ret = CachedUserInfoProvider
                                .GetCachedUserInfo(Session.DataSourceName)
                                .Find(_lockableItem.UserID);
                        }
                        break;
                    // Status is public settable, so a value outside the three named ones falls
                    // through the switch and also yields null.
                    case FolderLockStatus.FolderLock.FolderLockObtained:
                        // No provision for a seperate UserInfo object to travel with this
                        // status, so just return null
                        break;
                }
                return ret;
            }
        }

    }
}
