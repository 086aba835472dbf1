using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.StaticQuery;
using global::FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqbatchlock row. A batch counts as locked while any row exists for its batch and
    /// process pair; the lock records the user, the data source time and a workstation number.
    /// </summary>
    public class BlaqBatchLock : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqbatchlock>
    {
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
    /// This class represents a list of FenteLor.blaqbatchlock 
    /// </summary>
    public class BlaqBatchLockList : global::Meldanix.Data.Legacy.DataObjectList<BlaqBatchLock>
    {
    }
}
