/*
 * Records a file that is waiting to be committed to a physical platter, as a wrapper over an
 * incompletecommit record. The three-argument constructor first runs the parameterless one so a
 * new record exists. It then copies disk group, logical platter and path out of a DGFileID and
 * stores the physical platter and item numbers next to them.
 */
using Meldanix.Data;

using ICBM = FenteLor.incompletecommit;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class IncompleteCommit : DataObjectWrapper<ICBM>
    {
        public IncompleteCommit()
            : base(new FenteLor.incompletecommit())
        {
        }

        public IncompleteCommit(ICBM dataObject)
          : base(dataObject)
        {
        }

        /// <summary>
        /// Chains to this() so a new record exists before the fields below are written. Only the
        /// physical platter and item numbers come from outside fileID.
        /// </summary>
        public IncompleteCommit(DGFileID fileID, long physicalPlatterNum, long itemNum)
          : this()
        {
            DataObject.diskgroupnum = fileID.DiskGroupNum;
            DataObject.logicalplatternum = fileID.LogicalPlatterNum;
            DataObject.physicalplatternum = physicalPlatterNum;
            DataObject.itemnum = itemNum;
            DataObject.filepath = fileID.FilePath;
        }

        #region Properties

        public long ItemNum { get { return DataObject.itemnum; } set { DataObject.itemnum = value; } }
        public string FilePath { get { return DataObject.filepath; } set { DataObject.filepath = value; } }
        public long DiskGroupNum { get { return DataObject.diskgroupnum; } set { DataObject.diskgroupnum = value; } }
        public long LogicalPlatterNum { get { return DataObject.logicalplatternum; } set { DataObject.logicalplatternum = value; } }
        public long PhysicalPlatterNum { get { return DataObject.physicalplatternum; } set { DataObject.physicalplatternum = value; } }

        #endregion

    }

}
