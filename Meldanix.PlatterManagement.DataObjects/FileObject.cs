/*
 * Presents a fileobject record through typed properties that read and write its fields directly,
 * with no checks or conversion. GetDGFileID builds its identifier from the disk group number,
 * logical platter number and file path only, so Num, DateStored and FileSize have no effect on it.
 */
using FBM = FenteLor.fileobject;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class FileObject : Meldanix.Data.Legacy.DataObjectContainer<FBM>
    {
        #region Properties

        public long Num
        {
            get { return dataObject.filenum; }
            set { dataObject.filenum = value; }
        }

        public long DiskGroupNum
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        public long LogicalPlatterNum
        {
            get { return dataObject.logicalplatternum; }
            set { dataObject.logicalplatternum = value; }
        }

        public string FilePath
        {
            get { return dataObject.filepath; }
            set { dataObject.filepath = value; }
        }

        public System.DateTime DateStored
        {
            get { return dataObject.datestored; }
            set { dataObject.datestored = value; }
        }

        public long FileSize
        {
            get { return dataObject.filesize; }
            set { dataObject.filesize = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new DGFileID on each call from the current field values, so a record changed
        /// afterwards does not alter an ID already taken.
        /// </summary>
        public DGFileID GetDGFileID()
        {
            return new DGFileID(DiskGroupNum, LogicalPlatterNum, FilePath);
        }

        #endregion
    }
}
