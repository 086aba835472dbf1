namespace Meldanix.Unity
{
    using System;

    /// <summary>
    /// Represents a lock on a document.
    /// </summary>
    public sealed class DocumentLock : UnityObject, IDisposable
    {
        /// <summary>
        /// The lock keeps the document so the unlock call can pass its ID when the lock is
        /// released.
        /// </summary>
        private readonly Document _document;
        private readonly DocumentLockStatusInternal _statusInternal;

        // IsDisposed is true if object has been disposed.
        private bool _isDisposed;

        // The lock status may be modified during the object's lifetime,
        // so we cache the value to provide a consistent value each time this
        // property is called.
        private DocumentLockStatus? _status;

        private bool _unlocked;

        /// <summary>
        /// Gets the date/time the lock will be released.
        /// </summary>
        /// <remarks>
        /// This value will be <c>null</c> if there is no lock time, or if
        /// <see cref="Status"/> is
        /// <see cref="Meldanix.Unity.DocumentLockStatus.AlreadyLocked" />.
        /// </remarks>
        public DateTime? LockTime { get; }

        /// <summary>
        /// Gets a DocumentLockStatus describing how the document lock was obtained.
        /// </summary>
        /// <returns>
        /// A DocumentLockStatus describing how the document lock was obtained.
        /// </returns>
        public DocumentLockStatus Status
        {
            get
            {
                // Computed on first read and then kept, so every later read returns the same
                // status.
                if (!_status.HasValue)
                {
                    // "DocCheckoutLockSameSession" means the document
                    // lock already existed as long as the session exists,
                    // which probably was opened by Unity Application object.
                    // To make Unity API more consistent than SDAPI,
                    // we decided to make both scenarios of "new lock" and
                    // "already locked by same user using same session" become
                    // "LockObtained" to ease exceptions when "ShareLocks" is
                    // enabled.
                    _status = _statusInternal == DocumentLockStatusInternal.DocumentLockObtained ||
                              _statusInternal == DocumentLockStatusInternal.DocCheckoutLockSameSession
                        ? DocumentLockStatus.LockObtained
                        : DocumentLockStatus.AlreadyLocked;
                }

                return _status.Value;
            }
        }

        /// <summary>
        /// Gets the user holding the document lock.
        /// </summary>
        /// <remarks>This value will be <c>null</c> if <see cref="Status"/>
        /// is <see cref="Meldanix.Unity.DocumentLockStatus.LockObtained"/>.
        /// </remarks>
        public User UserHoldingLock { get; }

        /// <summary>
        /// Unity's internal constructor.
        /// </summary>
        internal DocumentLock(
            Application app,
            Document doc,
            DocumentLockStatusInternal status,
            User user,
            DateTime? lockTime)
            : base(app)
        {
            // Cached keywords, notes, revisions and versions are dropped when a lock is taken, so
            // they are read again while the lock is held.
            _document = doc;
            _document.InvalidateKeywords();
            _document.InvalidateNotes();
            _document.InvalidateRevisionsAndVersions();

            _statusInternal = status;
            UserHoldingLock = user;
            LockTime = lockTime;

            // Only locks reported as obtained are registered with the application. An already-held
            // lock is never added there and is never released by this object.
            if (Status == DocumentLockStatus.LockObtained)
            {
                app.DocumentLocks.Add(this);
            }
        }

        private void Dispose(bool isDisposing)
        {
            // A second Dispose does nothing, so the lock is released at most once.
            if (_isDisposed)
            {
                return;
            }

            // Release runs before the disposed flag is set; Release checks that flag, so reversing
            // the order would skip the unlock.
            Release();
            _isDisposed = true;
        }

        /// <summary>
        /// Releases the lock immediately instead of waiting for the lock's
        /// life to end.
        /// </summary>
        /// <remarks>This method is invoked automatically when Dispose is
        /// called, and does not need to be called separately except to
        /// release the lock prior to disposing the lock.
        /// If the lock has already been released, this method will not
        /// release it again.
        /// </remarks>
        public void Release()
        {
            // Only a lock newly created by this object is unlocked. A lock found already held by
            // the same session is reported as obtained but left in place.
            if (!_isDisposed && _statusInternal == DocumentLockStatusInternal.DocumentLockObtained)
            {
                UnlockDocument();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void UnlockDocument()
        {
            // The flag is set even if the server reports failure, so a failed unlock is never
            // retried. The lock then stays in the application's list.
            if (!_unlocked)
            {
                bool success = Application.CoreContext.CoreServiceAccess.UnlockDocument(_document.ID);
                _unlocked = true;
                if (success)
                {
                    Application.DocumentLocks.Remove(this);
                }
            }
        }
    }
}
