/*
 * Gives the same typed view of a fileobject record as FileObject, but through DataObjectWrapper,
 * whose DataObject property supplies the record. Construction either takes a caller's record or
 * creates a new empty one. GetDGFileID uses the same recipe as FileObject: disk group, logical
 * platter and path.
 */
using Meldanix.Data;

namespace Meldanix.PlatterManagement.DataObjects
{
    using FBM = FenteLor.fileobject;

    /// <summary>
    /// This is a wrapper to allow eRegen generated dataobject schemas to be
    /// usable by code abstractions/wrappers
    /// </summary>
    public class FileObject2 : DataObjectWrapper<FBM>
    {
        /// <summary>
        /// Chains to the other constructor with a freshly created record, so the base class
        /// receives a record on both construction paths and the properties can be used right away.
        /// </summary>
        public FileObject2()
            : this(new FBM())
        {
        }

        public FileObject2(FBM dataObject)
            : base(dataObject)
        {
        }

        #region Properties

        public long Num
        {
            get { return DataObject.filenum; }
            set { DataObject.filenum = value; }
        }

        public long DiskGroupNum
        {
            get { return DataObject.diskgroupnum; }
            set { DataObject.diskgroupnum = value; }
        }

        public long LogicalPlatterNum
        {
            get { return DataObject.logicalplatternum; }
            set { DataObject.logicalplatternum = value; }
        }

        public string FilePath
        {
            get { return DataObject.filepath; }
            set { DataObject.filepath = value; }
        }

        public System.DateTime DateStored
        {
            get { return DataObject.datestored; }
            set { DataObject.datestored = value; }
        }

        public long FileSize
        {
            get { return DataObject.filesize; }
            set { DataObject.filesize = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Argument order is disk group, logical platter, then path. This matches
        /// FileObject.GetDGFileID, so both wrappers over the same record give equal inputs.
        /// </summary>
        public DGFileID GetDGFileID()
        {
            return new DGFileID(DiskGroupNum, LogicalPlatterNum, FilePath);
        }

        #endregion
    }

}
