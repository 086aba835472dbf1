using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.StaticQuery;
using global::FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqitemlock row, keyed by item, batch and process, with the locking user, lock
    /// time and workstation. DataAccess only deletes these rows, by batch and process, when a batch
    /// is deleted.
    /// </summary>
    public class BlaqItemLock : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqitemlock>
    {
        /// <summary>
        /// Get or set value for ItemNum.
        /// </summary>
        public long ItemNum
        {
            get {
                return dataObject.itemnum;
            }
            set {
                dataObject.itemnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BatchNum.
        /// </summary>
        public long BatchNum
        {
            get {
                return dataObject.batchnum;
            }
            set {
                dataObject.batchnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BlaqProcessNum.
        /// </summary>
        public long BlaqProcessNum
        {
            get {
                return dataObject.blaqprocessnum;
            }
            set {
                dataObject.blaqprocessnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for UserNum.
        /// </summary>
        public long UserNum
        {
            get {
                return dataObject.usernum;
            }
            set {
                dataObject.usernum = value;
            }
        }

        /// <summary>
        /// Get or set value for LockDate.
        /// </summary>
        public DateTime LockDate
        {
            get {
                return dataObject.lockdate;
            }
            set {
                dataObject.lockdate = value;
            }
        }

        /// <summary>
        /// Get or set value for WorkstationNum.
        /// </summary>
        public long WorkstationNum
        {
            get {
                return dataObject.workstationnum;
            }
            set {
                dataObject.workstationnum = value;
            }
        }
    }

    /// <summary>
    /// This class represents a list of FenteLor.blaqitemlock 
    /// </summary>
    public class BlaqItemLockList : global::Meldanix.Data.Legacy.DataObjectList<BlaqItemLock>
    {
    }
}
