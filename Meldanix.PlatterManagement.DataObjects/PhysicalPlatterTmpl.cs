using System;

using Meldanix.Common;
using Meldanix.Data.Legacy;

using FBM = FenteLor.physicalplattertmpl;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// Template used to create physical platters; the type field has the same split as
    /// PhysicalPlatter, with the type in the low 16 bits and attributes above.
    /// </summary>
    public class PhysicalPlatterTmpl : DataObjectContainer<FBM>, IDataIndexedById<long>, ICoreObjectIndexedById<long>
    {
        #region Properties

        /// <summary>
        /// ID and PhysicalPlatterID read and write the same field.
        /// </summary>
        public long ID
        {
            get { return dataObject.physicalplatternum; }
            set { dataObject.physicalplatternum = value; }
        }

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
            // Keeps only the low 16 bits.
            get { return (PlatterType)(dataObject.plattertype & 0xFFFFL); }
            // The value must fit in the low 16 bits, or it will change attribute bits.
            set { dataObject.plattertype = (dataObject.plattertype & ~0xFFFFL) | Convert.ToInt64(value); }
        }

        /// <summary>
        /// Returns whether this physical platter is of the given type
        /// </summary>
        public bool IsFlaggedWith(PlatterType type)
        {
            return FlagUtility.IsFlagSet<PlatterType>(dataObject.plattertype, type);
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
            get { return (PlatterAttribute)(dataObject.plattertype & ~0xFFFFL); }
            // Keeps the low type bits. The attribute value must have no low bits set.
            set { dataObject.plattertype = (dataObject.plattertype & 0xFFFFL) | Convert.ToInt64(value); }
        }

        /// <summary>
        /// Returns true if platter of the specified type
        /// </summary>
        public bool IsFlaggedWith(PlatterAttribute attr)
        {
            return FlagUtility.IsFlagSet<PlatterAttribute>(dataObject.plattertype, attr);
        }

        public bool IsBackup
        {
            get { return IsFlaggedWith(PlatterType.Backup); }
        }

        /// <summary>
        /// Unlike PhysicalPlatter.IsMassStorage, this also counts the legacy mass-storage type.
        /// </summary>
        public bool IsMassStorage
        {
            get { return IsFlaggedWith(PlatterType.MassStorage) || IsFlaggedWith(PlatterType.LegacyMassStorage); }
        }

        public bool IsRemovable
        {
            get { return IsFlaggedWith(PlatterType.Removable); }
        }

        public bool IsForeign
        {
            get { return IsFlaggedWith(PlatterType.Foreign); }
        }

        public bool IsImport
        {
            get { return IsFlaggedWith(PlatterType.Import); }
        }

        public bool IsExternallyFilled
        {
            get { return IsFlaggedWith(PlatterType.ExternallyFilled); }
        }

        public bool IsReplicationDest
        {
            get { return IsFlaggedWith(PlatterType.ReplicationDest); }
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

        public long DiskgroupID
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        public long PhysicalPlatterID
        {
            get { return dataObject.physicalplatternum; }
            set { dataObject.physicalplatternum = value; }
        }

        /// <summary>
        /// MaxLogicalPlatter (n of n)
        /// </summary>
        public long MaxLogicalPlatter
        {
            get { return dataObject.maxlogicalplatter; }
            set { dataObject.maxlogicalplatter = value; }
        }

        /// <summary>
        /// MinLogicalPlatter (n of n)
        /// </summary>
        public long MinLogicalPlatter
        {
            get { return dataObject.minlogicalplatter; }
            set { dataObject.minlogicalplatter = value; }
        }

        /// <summary>
        /// Read-only here; it is copied into new physical platters.
        /// </summary>
        public long BlockSize
        {
            get { return dataObject.blocksize; }
        }

        public string Name
        {
            get { return dataObject.physicalplattername; }
            set { dataObject.physicalplattername = value; }
        }
        #endregion Properties
    }

    public class PhysicalPlatterTmplList : DataObjectList<PhysicalPlatterTmpl>
    {
    }
}
