using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;

using PPBM = FenteLor.physicalplatter;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// One physical copy of a logical platter. The plattertype field holds the basic type in its
    /// low 16 bits and the attribute bits above them.
    /// </summary>
    public class PhysicalPlatter : DataObjectContainer<PPBM>, ICloneable, IDataIndexedById<long>, ICoreObjectIndexedById<long>
    {
        public PhysicalPlatter()
        {
        }

        public PhysicalPlatter(PPBM obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Copies type, storage and size settings from the template. The space used starts at zero,
        /// and the logical platter number is left at the record default.
        /// </summary>
        public PhysicalPlatter(PhysicalPlatterTmpl physicalPlatterTmpl)
            : this()
        {
            dataObject.diskgroupnum = physicalPlatterTmpl.DiskgroupID;
            dataObject.physicalplatternum = physicalPlatterTmpl.PhysicalPlatterID;
            dataObject.spaceused = 0;
            dataObject.plattertype = physicalPlatterTmpl.FullPlatterType;
            dataObject.plattertype2 = Convert.ToInt64(physicalPlatterTmpl.PlatterType2);
            dataObject.storagesystem = Convert.ToInt64(physicalPlatterTmpl.StorageSystem);
            dataObject.maxlogicalplatter = physicalPlatterTmpl.MaxLogicalPlatter;
            dataObject.minlogicalplatter = physicalPlatterTmpl.MinLogicalPlatter;
            dataObject.blocksize = physicalPlatterTmpl.BlockSize;
        }
        #region Properties

        /// <summary>
        /// Disk Group ID
        /// </summary>
        public long DiskgroupId
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        /// <summary>
        /// LogicalPlatter ID (n of n)
        /// </summary>
        public long LogicalPlatterId
        {
            get { return dataObject.logicalplatternum; }
            set { dataObject.logicalplatternum = value; }
        }
        #endregion Properties

        #region IDataIndexedById<long> Members

        /// <summary>
        /// The index id is the physical platter number only; it needs DiskgroupId and
        /// LogicalPlatterId to form the full key.
        /// </summary>
        public long ID
        {
            get { return dataObject.physicalplatternum; }
            set { dataObject.physicalplatternum = value; }
        }
        #endregion IDataIndexedById<long> Members

        #region Properties

        /// <summary>
        /// MaxLogicalPlatter 
        /// </summary>
        public long MaxLogicalPlatter
        {
            get { return dataObject.maxlogicalplatter; }
            set { dataObject.maxlogicalplatter = value; }
        }

        /// <summary>
        /// MinLogicalPlatter
        /// </summary>
        public long MinLogicalPlatter
        {
            get { return dataObject.minlogicalplatter; }
            set { dataObject.minlogicalplatter = value; }
        }

        /// <summary>
        /// This is deprecated, and the information is stored in a per-node cache file in ti/data
        /// based on the WstNodeName and hostname.
        /// </summary>
        public string LastUsedDrive
        {
            get { return dataObject.lastuseddrive; }
            set { dataObject.lastuseddrive = value; }
        }

        /// <summary>
        /// Space used by the platter
        /// </summary>
        public long SpaceUsed
        {
            get { return dataObject.spaceused; }
            set { dataObject.spaceused = value; }
        }

        /// <summary>
        /// The search order of platters on the specified disks.
        /// </summary>
        public long DiskSearchOrder
        {
            get { return dataObject.disksearchorder; }
            set { dataObject.disksearchorder = value; }
        }

        /// <summary>
        /// On Delete Queue (0 or 1)
        /// </summary>
        public long OnDeleteQueue
        {
            get { return dataObject.ondeletequeue; }
            set { dataObject.ondeletequeue = value; }
        }

        /// <summary>
        /// Any nonzero stored value counts as on the queue, not only 1.
        /// </summary>
        public bool IsOnDeleteQueue
        {
            get { return dataObject.ondeletequeue != 0; }
        }

        /// <summary>
        /// On backup Queue (0 or 1)
        /// </summary>
        public long OnBackupQueue
        {
            get { return dataObject.onbackupqueue; }
            set { dataObject.onbackupqueue = value; }
        }

        public bool IsOnBackupQueue
        {
            get { return dataObject.onbackupqueue != 0; }
        }

        /// <summary>
        /// Writes 1 or 0; any nonzero stored value reads as true.
        /// </summary>
        public bool PlatterCreated
        {
            get { return dataObject.plattercreated != 0; }
            set { dataObject.plattercreated = value ? 1 : 0; }
        }

        /// <summary>
        /// True if platter deleted
        /// </summary>
        public bool PlatterDeleted
        {
            get { return dataObject.platterdeleted != 0; }
            set { dataObject.platterdeleted = value ? 1 : 0; }
        }

        /// <summary>
        /// The raw full platter type encoded by the physicalplatter object
        /// </summary>
        public long FullPlatterType
        {
            get { return dataObject.plattertype; }
            set { dataObject.plattertype = value; }
        }

        /// <summary>
        /// Returns the basic PlatterType fields.  These are logically mutually exclusive.
        /// </summary>
        public PlatterType PlatterType
        {
            // Keeps only the low 16 bits. For example 0x00020003 reads as type 0x0003.
            get { return (PlatterType)(dataObject.plattertype & 0xFFFFL); }
            // Replaces the low 16 bits and keeps the attribute bits above them; the value must fit
            // in 16 bits or it will change the attributes too.
            set { dataObject.plattertype = (dataObject.plattertype & ~0xFFFFL) | Convert.ToInt64(value); }
        }

        /// <summary>
        /// True if any bit of the type is set in the whole field, unlike IsPlatterThisType, which
        /// needs all of them.
        /// </summary>
        public bool IsFlaggedWith(PlatterType type)
        {
            return (dataObject.plattertype & Convert.ToInt64(type)) != 0;
        }

        /// <summary>
        /// Returns the basic PlatterType fields + PlatterAttribute together
        /// </summary>
        /// <remarks>
        /// This magic use of the datafield to hold values that are logically mutually exclusive was done
        /// to preserve disk/db compatibility.  
        /// </remarks>
        public PlatterAttribute PlatterAttributes
        {
            // Clears the low 16 bits, so for 0x00020003 this reads 0x00020000.
            get { return (PlatterAttribute)(dataObject.plattertype & ~0xFFFFL); }
            // Keeps the low 16 bits and ORs in the new value; the value must have no low bits set
            // or it will change the type too.
            set { dataObject.plattertype = (dataObject.plattertype & 0xFFFFL) | Convert.ToInt64(value); }
        }

        /// <summary>
        /// Every bit of type must be set for this to return true.
        /// </summary>
        public bool IsFlaggedWith(PlatterAttribute type)
        {
            return ((PlatterAttributes & type) == type);
        }

        /// <summary>
        /// The second disk group type
        /// </summary>
        public PlatterType2 PlatterType2
        {
            get { return (PlatterType2)dataObject.plattertype2; }
            set { dataObject.plattertype2 = Convert.ToInt64(value); }
        }

        /// <summary>
        /// The storage system that the platter lives in.
        /// </summary>
        public StorageSystem StorageSystem
        {
            get { return (StorageSystem)dataObject.storagesystem; }
            set { dataObject.storagesystem = Convert.ToInt64(value); }
        }

        /// <summary>
        /// The disk label as provided by the administrator.
        /// </summary>
        public string DiskIdAlias
        {
            get { return dataObject.diskidalias; }
            set { dataObject.diskidalias = value; }
        }

        /// <summary>
        /// The name of the identification file storing persistent data about the platter.
        /// </summary>
        public string DiskIDFileName
        {
            get { return dataObject.diskidfilename; }
            set { dataObject.diskidfilename = value; }
        }

        /// <summary>
        /// The number of the S3 bucket used by the platter.
        /// </summary>
        public long S3BucketNum
        {
            get { return (dataObject.s3bucketnum); }
            set { dataObject.s3bucketnum = value; }
        }
        #endregion Properties

        #region Utility methods

        /// <summary>
        /// Needs every bit of the type set. For types that share bits, a wider stored value can
        /// also match the narrower type.
        /// </summary>
        private bool IsPlatterThisType(PlatterType type)
        {
            return (((long)type & dataObject.plattertype) == (long)type);
        }

        private bool IsPlatterThisType2(PlatterType2 type)
        {
            return (((long)type & dataObject.plattertype2) == (long)type);
        }

        private bool IsPlatterThisAttribute(PlatterAttribute attr)
        {
            return (((long)attr & dataObject.plattertype) == (long)attr);
        }

        #endregion Utility methods

        #region Platter type helper functions

        public bool IsMassStorage
        {
            get { return IsPlatterThisType(PlatterType.MassStorage); }
        }

        public bool IsAnyMassStorage
        {
            get { return IsPlatterThisType(PlatterType.MassStorage) || IsPlatterThisType(PlatterType.LegacyMassStorage); }
        }

        public bool IsRemovable
        {
            get { return IsPlatterThisType(PlatterType.Removable); }
        }

        public bool IsBackup
        {
            get { return IsPlatterThisType(PlatterType.Backup); }
        }

        public bool IsImport
        {
            get { return IsPlatterThisType(PlatterType.Import); }
        }

        public bool IsForeign
        {
            get { return IsPlatterThisType(PlatterType.Foreign); }
        }

        public bool IsExternallyFilled
        {
            get { return IsPlatterThisType(PlatterType.ExternallyFilled); }
        }

        public bool IsReplicationDest
        {
            get { return IsPlatterThisType(PlatterType.ReplicationDest); }
        }

        public bool IsUncommitted
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.Uncommitted); }
        }

        /// <summary>
        /// A backup copy never counts as committed, even when it has no Uncommitted attribute.
        /// </summary>
        public bool IsCommitted
        {
            get { return !IsUncommitted && !IsBackup; }
        }

        public bool IsNonMovable
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.Nonmovable); }
        }

        /// <summary>
        /// An advanced non-movable partially-committed master servers platter
        /// </summary>
        public bool IsAscent
        {
            // Always false, whatever the stored fields hold.
            get { return false; }
        }

        /// <summary>
        /// True if any one of the listed foreign-device attributes is fully set.
        /// </summary>
        public bool IsAnyForeignStorageDevice
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.ObjectArchive)
                        || IsPlatterThisAttribute(PlatterAttribute.EMCCentera)
                        || IsPlatterThisAttribute(PlatterAttribute.IBMTivoli)
                        || IsPlatterThisAttribute(PlatterAttribute.FileNet)
                        || IsPlatterThisAttribute(PlatterAttribute.ThirdPartyECM)
                        || IsPlatterThisAttribute(PlatterAttribute.IXOSEcon); }
        }

        public bool IsWorm
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.Worm); }
        }

        public bool IsCentera
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.EMCCentera); }
        }

        public bool IsTivoli
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.IBMTivoli); }
        }

        public bool IsFileNet
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.FileNet); }
        }

        public bool IsIxos
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.IXOSEcon); }
        }

        public bool Is3rdPartyECM
        {
            get { return IsPlatterThisAttribute(PlatterAttribute.ThirdPartyECM); }
        }


        public bool IsS3
        {
            // Compares the storage system field, not the type bits.
            get { return (StorageSystem == PlatterManagement.StorageSystem.S3); }
        }

        /// <summary>
        /// Read from plattertype2, not from the main type field.
        /// </summary>
        public bool IsS3UploadCacheEnabled
        {
            get { return IsPlatterThisType2(PlatterType2.S3UploadCache); }
        }

        #endregion Platter type helper functions

        #region Methods

        /// <summary>
        /// The volume key leaves out the physical platter number, so every copy of the same volume
        /// gives an equal key.
        /// </summary>
        public DGVolumeID GetDGVolumeID()
        {
            return new DGVolumeID(DiskgroupId, LogicalPlatterId);
        }

        /// <summary>
        /// Leaves out the logical platter number.
        /// </summary>
        public DGCopyID GetDGCopyID()
        {
            return new DGCopyID(DiskgroupId, ID);
        }

        /// <summary>
        /// The full key of this copy: disk group, logical platter and physical platter.
        /// </summary>
        public DGPlatterID GetDGPlatterID()
        {
            return new DGPlatterID(DiskgroupId, LogicalPlatterId, ID);
        }
        #endregion Methods

        #region ICloneable Members

        /// <summary>
        /// Duplicates all member values including the underlying data object
        /// </summary>
        /// <remarks>
        /// If you want to copy member variables without duplicating the data object (ex: copy
        /// to an in-memory cache?) you can call Object.MemberwiseClone(), or you can do it yourself.
        /// </remarks>
        public object Clone()
        {
            // Shallow copy first; the next line gives the clone its own record so the two no
            // longer share it.
            PhysicalPlatter clone = (PhysicalPlatter)this.MemberwiseClone();
            clone.dataObject = (PPBM)this.dataObject.Clone();
            return clone;
        }
        #endregion ICloneable Members
    }
}
