using Meldanix.Common.Core.Enumerations;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    /// <summary>
    /// Document lock status.
    /// </summary>
    public sealed class DocumentLockStatus
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userWithLock">User with lock.</param>
        /// <param name="lockStatus">Document lock status.</param>
        /// <param name="docLockLock">Doc lock lock type.</param>
        public DocumentLockStatus(IUserInfo  userWithLock, DocumentLock lockStatus, DocLockLockTypes docLockLock)
        {
            // The userWithLock may be null; LockStrategy checks for that before reading it.
            UserWithLock = userWithLock;
            LockStatus = lockStatus;
            DocLockLock = docLockLock;
        }

        /// <summary>
        /// User with lock.
        /// </summary>
        public IUserInfo UserWithLock { get; private set; }

        /// <summary>
        /// Document lock status.
        /// </summary>
        public DocumentLock LockStatus { get; private set; }

        /// <summary>
        /// Document Lock Lock status.
        /// </summary>
        public DocLockLockTypes DocLockLock { get; private set; }
    }
}
