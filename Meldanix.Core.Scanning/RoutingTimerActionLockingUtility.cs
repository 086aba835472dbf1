using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using System;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// A utility to lock affected items in our legacy core-driven routing timer actions.  This shouldn't be used for
    /// dashboard timer action locking, as those can use SQL to handle these types of locks and are effectively
    /// asynchronous.
    /// </summary>
    public class RoutingTimerActionLockingUtility : IRoutingTimerActionLocking
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingTimerActionLockingUtility"/> class.
        /// </summary>
        /// <param name="session">A <see cref="Session"/> instance for database connectivity.</param>
        public RoutingTimerActionLockingUtility(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            this.Session = session;
        }

        #endregion Constructors

        #region Public Methods and Properties

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        private Session Session { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [batch lock acquired].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [batch lock acquired]; otherwise, <c>false</c>.
        /// </value>
        public bool BatchLockAcquired { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [document set lock acquired].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [document set lock acquired]; otherwise, <c>false</c>.
        /// </value>
        public bool DocumentSetLockAcquired { get; set; }

        /// <summary>
        /// Gets the lock for this instance.
        /// </summary>
        /// <param name="docSet">The document set instance to be locked.</param>
        /// <returns>
        /// Boolean stating whether or not items were locked for this instance.
        /// </returns>
        public bool TryLock(BatchDocumentSet docSet)
        {
            // Flags are cleared first so a failed attempt never reports a lock from an earlier
            // call.
            ResetProperties();
            if(docSet != null)
            {
                LockableItem lockItem = null;
                // The set is locked before its batch; if the batch lock fails the set lock is
                // released, so a false result holds neither lock.
                this.DocumentSetLockAcquired = docSet.TryLock(this.Session, out lockItem);
                // A set with no batch never sets BatchLockAcquired, so TryLock returns false for
                // it and the set lock is released.
                if(this.DocumentSetLockAcquired && docSet.Batch != null)
                {
                    BatchLockStatus batchLockStatus = null;
                    if(docSet.Batch.TryLock(LockType.ACCESS_LOCK, out batchLockStatus))
                    {
                        this.BatchLockAcquired = true;
                    }
                    else
                    {
                        docSet.TryUnlock(this.Session);
                    }
                }
                else if(this.DocumentSetLockAcquired)
                {
                    docSet.TryUnlock(this.Session);
                }
            }

            return this.DocumentSetLockAcquired && this.BatchLockAcquired;
        }

        /// <summary>
        /// Unlocks items affected by this instance.
        /// </summary>
        /// <param name="docSet">The document set instance to be unlocked.</param>
        /// <returns>
        /// Boolean stating whether or not items were unlocked for this instance.
        /// </returns>
        public bool TryUnlock(BatchDocumentSet docSet)
        {
            bool batchDocSetUnlock = false;

            // Both unlocks are always attempted, even if the first fails, and the result is true
            // only if both succeed.
            bool docSetUnlock = docSet.TryUnlock(this.Session);
            if(docSet.Batch != null)
            {
                batchDocSetUnlock = docSet.Batch.TryUnlock(LockType.ACCESS_LOCK);
            }

            ResetProperties();
            return (docSetUnlock && batchDocSetUnlock);
        }
        #endregion Public Methods and Properties

        #region Helper Methods

        private void ResetProperties()
        {
            this.BatchLockAcquired = false;
            this.DocumentSetLockAcquired = false;
        }
        #endregion Helper Methods
    }
}
