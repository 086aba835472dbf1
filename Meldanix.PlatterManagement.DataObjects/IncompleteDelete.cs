/*
 * Describes one pending removal of a file from a physical platter, held in an incompletedelete
 * record wrapped by DataObjectWrapper. Most properties pass straight through to record fields.
 * ScrubMethod and DeleteMethod convert between enums and the stored long values. The main
 * constructor fills every field from a platter and a file description, and turns three booleans
 * into scrub and delete choices.
 */
using Meldanix.Data;
using IDBM = FenteLor.incompletedelete;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// A by-value data template indicating a file that needs to be removed from an old platter.
    /// </summary>
    public class IncompleteDelete : DataObjectWrapper<IDBM>
    {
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

        public long PhysicalPlatterNum
        {
            get { return DataObject.physicalplatternum; }
            set { DataObject.physicalplatternum = value; }
        }

        public string FilePath
        {
            get { return DataObject.filepath; }
            set { DataObject.filepath = value; }
        }

        public long Offset
        {
            get { return DataObject.offset; }
            set { DataObject.offset = value; }
        }

        public long FileSize
        {
            get { return DataObject.filesize; }
            set { DataObject.filesize = value; }
        }

        /// <summary>
        /// Stored as a long. The getter casts it back without checking, so an unrecognised stored
        /// number comes back as an undefined enum value rather than failing.
        /// </summary>
        public FileScrubMethod ScrubMethod
        {
            get { return (FileScrubMethod)DataObject.scrubmethod; }
            set { DataObject.scrubmethod = System.Convert.ToInt64(value); }
        }

        public FileDeleteMethod DeleteMethod
        {
            get { return (FileDeleteMethod)DataObject.deletemethod; }
            set { DataObject.deletemethod = System.Convert.ToInt64(value); }
        }

        public long ItemNum
        {
            get { return DataObject.itemnum; }
            set { DataObject.itemnum = value; }
        }

        public long RemoveReason
        {
            get { return DataObject.fileremovereason; }
            set { DataObject.fileremovereason = value; }
        }

        public long Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        public IncompleteDelete()
            : base(new FenteLor.incompletedelete())
        {
        }

        public IncompleteDelete(IDBM idqItem)
            : base(idqItem)
        {
        }

        /// <summary>
        /// Chains to this() for a fresh record. The platter supplies the disk group, logical
        /// platter and physical platter numbers. The file info supplies path, offset and size, plus
        /// the item number through DocumentID.
        /// </summary>
        public IncompleteDelete(PhysicalPlatter platter, DGFileInfo fileInfo, bool bScrub, bool bDeleteFile, bool bOverwrite)
            : this()
        {
            DataObject.diskgroupnum = platter.DiskgroupId;
            DataObject.logicalplatternum = platter.LogicalPlatterId;
            DataObject.physicalplatternum = platter.ID;
            DataObject.filepath = fileInfo.FilePath;
            DataObject.offset = fileInfo.Offset;
            DataObject.filesize = fileInfo.Size;
            // Only bScrub decides this: true gives OneBeltScrub, false gives NoFileScrub.
            ScrubMethod = bScrub ? FileScrubMethod.OneBeltScrub : FileScrubMethod.NoFileScrub;
            // The cases are: bDeleteFile false gives FileDelete_None whatever bOverwrite is;
            // bDeleteFile true with bOverwrite gives OverwriteAndDelete; bDeleteFile true without
            // it gives DeleteOnly.
            if (bDeleteFile)
            {
                //bOverwrite is only valid when the file is scrubbed as well.
                DeleteMethod = bOverwrite ? FileDeleteMethod.FileDelete_OverwriteAndDelete : FileDeleteMethod.FileDelete_DeleteOnly;
            }
            else
            {
                DeleteMethod = FileDeleteMethod.FileDelete_None;
            }
            // The item number comes from the file's DocumentID, not from a separate argument.
            DataObject.itemnum = fileInfo.DocumentID;
            DataObject.fileremovereason = (long)DataObjects.FileRemoveReason.Other;    // "other" for user-initiated deletes
            // Every queued delete built here starts with no flags set.
            DataObject.flags = 0;
        }
    }
}
