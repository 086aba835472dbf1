/*
 * Turns any ILockable into one uniform record of who holds a lock and how: user, session,
 * workstation, product type, lock type and time. The internal constructor fills the owner fields
 * from the lockable's concrete type and takes the rest from the LockContext. KeyID reads through
 * the stored lockable, while ID is simply the lock type as a number.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;

namespace Meldanix.Core
{
    ///<summary>
    ///Lock handler for the basic items object (doc checkout, keytable locks, etc)
    ///</summary>
    public class LockableItem : IDataIndexedById, ICoreObjectIndexedById
   {
        /// <summary>
        /// ProductType
        /// </summary>
        public long ProductType { get; private set; }

        /// <summary>
        /// SessionID
        /// </summary>
        public long SessionID { get; set; }
        
        /// <summary>
        /// WorkstationID
        /// </summary>
        public long WorkstationID { get; private set; }

        /// <summary>
        /// KeyID
        /// </summary>
        public long KeyID
        {
            get
            {
                // Read from the wrapped lockable on each access rather than copied at
                // construction.
                return _lockable.LockKeyID;
            }
        }

        /// <summary>
        /// LockType
        /// </summary>
        public LockType LockType { get; set; }

        /// <summary>
        /// LockStatus
        /// </summary>
        public LockStatus LockStatus { get; set; }

        /// <summary>
        /// UserId
        /// </summary>
        public long UserID { get; private set; }

        /// <summary>
        /// LockTime
        /// </summary>
        public DateTime LockTime { get; set; }

        /// <summary>
        /// LockableItem
        /// </summary>
        [Obsolete("Do not use", true)]
        public LockableItem()
        { }
        /// <summary>
        /// LockableItem
        /// </summary>
        public LockableItem(Session session, ILockable lockable)
            : this(new LockContext(session), lockable)
        { }
        /// <summary>
        /// The type tests run in order and the first match wins. ProductType is set only for a
        /// LockKey; for every other lockable it stays 0.
        /// </summary>
        internal LockableItem(LockContext context, ILockable lockable)
        {
            DocCheckout docCheckout = null;
            LockKey lockKey = null;
            User user = null;
            Workstation workstation = null;
            WorkItemLockKey workFlowLockKey = null;
            
            // A DocCheckout supplies user and session but no workstation, so the workstation comes
            // from the context.
            if ((docCheckout = lockable as DocCheckout) != null)
            {
                this.UserID = docCheckout.UserID;
                this.SessionID = docCheckout.SessionID;
                this.WorkstationID = context.WorkstationID;
            }
            else if ((lockKey = lockable as LockKey) != null)
            {
                this.UserID = lockKey.UserID;
                this.SessionID = lockKey.SessionID;
                this.WorkstationID = lockKey.WorkstationID;
                this.ProductType = lockKey.ProductType;
            }
            else if ((user = lockable as User) != null)
            {
                // A context UserID of 0 falls back to the locked user's own ID. For example,
                // context 0 and user.ID 42 give 42, while context 7 gives 7.
                this.UserID = context.UserID == 0 ? user.ID : context.UserID;
                this.SessionID = context.SessionID;
                this.WorkstationID = context.WorkstationID;
            }
            else if ((workstation = lockable as Workstation) != null)
            {
                this.UserID = context.UserID;
                this.SessionID = context.SessionID;
                // Records the locked workstation's ID, not the caller's workstation.
                this.WorkstationID = workstation.ID;
            }
            else if ((workFlowLockKey = lockable as WorkItemLockKey) != null)
            {
                this.UserID = workFlowLockKey.UserID;
                this.SessionID = workFlowLockKey.SessionID;
                this.WorkstationID = context.WorkstationID;
            }
            else
            {
                // Any other lockable, including a null one, takes all three owner values from the
                // context.
                this.UserID = context.UserID;
                this.SessionID = context.SessionID;
                this.WorkstationID = context.WorkstationID;
            }

            _lockable = lockable;

            // A null lockable reaches here and throws a NullReferenceException.
            this.LockType = lockable.LockType;
            this.LockTime = lockable.LockTime;
            // Starts at the enum default, so callers must set the real status afterwards.
            this.LockStatus = default(LockStatus);
        }

        /// <summary>
        /// ID
        /// </summary>
        public long ID
        {
            // Items with the same LockType share this ID when they are indexed by ID.
            get { return (long)LockType; }
        }

        /// <summary>
        /// _lockable
        /// </summary>
        protected ILockable _lockable;
    }

}
