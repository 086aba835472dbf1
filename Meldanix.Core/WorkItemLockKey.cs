namespace Meldanix.Core
{
    using Meldanix.Common.Core;
	using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents a lock-key (ie: a rule in the workitemlock database table)
    /// </summary>
    public class WorkItemLockKey : DataObjectContainer<workitemlock>, IWFLockable, ILockable
    {
        #region Constructor(s)
        /// <summary>
        /// Not to be used directly.
        /// </summary>
        [SuppressMessage("Microsoft.Compatibility", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.ObsoleteAttribute..ctor(System.String,System.Boolean)", Justification = "Foundation package alignment- run UpdateUsageIdentifiers.ps1 to update.")]
        [SuppressMessage("CodeQualityAnalyzers", "CA2240:Implement ISerializable correctly", Justification = "Do not add for existing code.")]
        [Obsolete("Do not use", true)]
        public WorkItemLockKey()
        {
        }
        #endregion Constructor(s)

        /// <summary>
        /// The BINCD user who created the lock-key
        /// </summary>
        public Int64 UserID 
        {
            get { return this.dataObject.usernum; }
        }

        /// <summary>
        /// The BINCD session of the user who created the lock-key
        /// </summary>
        public Int64 SessionID 
        {
            get { return this.dataObject.sessionid; }
        }

        /// <summary>
        /// This gets the locked file's file type group ID.
        /// </summary>
        /// <returns>The file type group ID</returns>
        public Int64 LockKeyClassID
        {
            get { return this.dataObject.contentclassnum; }
        }

        /// <summary>
        /// This gets the WFLockable content type for this lock.
        /// </summary>
        /// <returns>The specific content type this lock refers to</returns>
        public Meldanix.Workflow.WorkItemType WFLockContentType 
        {
            //No opportunity for error since WorkItemType could not have an invalid value
            get { return (Meldanix.Workflow.WorkItemType)this.dataObject.wfcontenttype; }
        }
        
        /// <summary>
        /// This gets the locked content's ID.
        /// </summary>
        /// <returns>The content ID... DocNum, FolderNum, WorkItemNum... etc</returns>
        public Int64 LockKeyID
        {
            get { return this.dataObject.contentnum; }
        }

        /// <summary>
        /// This gets the type of this lock.
        /// </summary>
        /// <returns>The LockType enumerated object</returns>
        public LockType LockType
        {
            //No opportunity for error since LockType could not have an invalid value w/in this function
            get { return (LockType)this.dataObject.locktype; }
        }

        /// <summary>
        /// The time that this rule was created
        /// </summary>
        public DateTime LockTime 
        {
            get { return this.dataObject.locktime; }
        }

        /// <summary>
        /// The number of the queue, if any, the locked item was in when the lock-key was created
        /// </summary>
        public Int64 QueueID 
        {
            // Holds the stored state number, the same queue number the cleanup methods compare as
            // statenum.
            get { return this.dataObject.statenum; }
        }
    }
}
