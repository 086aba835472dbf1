/*
 * Wraps a logicalplatter record: its disk group, its creation and promotion times, and its logical
 * platter number, which serves as the ID for id-indexed lookups. GetDGVolumeID pairs the disk
 * group with that ID. One constructor hands a given record to the base class, and the other leaves
 * setup to it.
 */
using System;
using FBM = FenteLor.logicalplatter;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class LogicalPlatter : Meldanix.Data.Legacy.DataObjectContainer<FBM>, Meldanix.Data.Legacy.IDataIndexedById<long>, ICoreObjectIndexedById<long> 
    {
        #region Properties

        public long DiskgroupID
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        public DateTime CreateTime
        {
            get { return dataObject.createtime; }
            set { dataObject.createtime = value; }
        }

        public DateTime PromoteTime
        {
            get { return dataObject.promotetime; }
            set { dataObject.promotetime = value; }
        }
        #endregion Properties

        #region IDataIndexedById<long> Members

        public long ID
        {
            get { return dataObject.logicalplatternum; }
            set { dataObject.logicalplatternum = value; }
        }
        #endregion IDataIndexedById<long> Members

        #region Methods

        /// <summary>
        /// For a physical platter in the same disk group whose LogicalPlatterId equals this ID,
        /// PhysicalPlatter.GetDGVolumeID passes the same two values.
        /// </summary>
        public DGVolumeID GetDGVolumeID()
        {
            return new DGVolumeID(DiskgroupID, ID);
        }

        #endregion

        #region Constructor (s)

        public LogicalPlatter(FBM platter)
            : base(platter)
        {
        }

        public LogicalPlatter()
        {
        }
        #endregion Constructor (s)
    }
}
