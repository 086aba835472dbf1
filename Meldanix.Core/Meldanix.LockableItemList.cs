using Meldanix.Data.Legacy;


namespace Meldanix.Core
{
    /// <summary>
    /// WorkflowLockableItem
    /// </summary>
    public class WorkflowLockableItem : LockableItem
    {
        /// <summary>
        /// WorkflowLockableItem
        /// </summary>
        public WorkflowLockableItem(Session session, IWFLockable lockable) : base(new LockContext(session), lockable) { }
        /// <summary>
        /// Workflow locks reuse the base constructor, so user, session and workstation are resolved
        /// the same way as for other lockables.
        /// </summary>
        internal WorkflowLockableItem(LockContext context, IWFLockable lockable) : base(context, lockable) { }

        /// <summary>
        /// Gets the key class ID, which is the ID for the class of lock key whose contents
        /// are being locked.
        /// </summary>
        public long KeyClassID
        {
            // The cast cannot fail, because both constructors accept only IWFLockable.
            get { return ((IWFLockable)_lockable).LockKeyClassID; }
        }

        /// <summary>
        /// Gets the type of work item this lockable applies to.
        /// </summary>
        public Meldanix.Workflow.WorkItemType WFLockContentType
        {
            get { return ((IWFLockable)_lockable).WFLockContentType; }
        }
    }

    ///<summary>
    ///LockableItemList
    ///</summary>
    public class LockableItemList : DataObjectList<LockableItem>
    {
    }
}
