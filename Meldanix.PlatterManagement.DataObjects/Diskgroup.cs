using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Disk group record with its flag bitmask and type value decoded by the checks below.
	/// </summary>
	public class Diskgroup : DataObjectContainer<diskgroup>, IDataIndexedById, IDataIndexedByName, ICloneable, IDiskgroup
	{
		public Diskgroup() 
		{
		}

		/// <summary>
		/// Keeps the passed row itself, not a copy, so callers that change it change this disk
		/// group.
		/// </summary>
		public Diskgroup(diskgroup dataObject)
		{
			this.dataObject = dataObject;
		}

		#region Accessors

		/// <summary>
		/// Any positive stored value reads as true; zero and negatives read as false.
		/// </summary>
		public bool Prepathed
		{
			get 
			{
				return this.dataObject.prepathed > 0 ? true : false; 
			}

			set
			{ 
				this.dataObject.prepathed = value ? 1 : 0; 
			}
		}

		public DiskGroupTypes DiskgroupType
		{
			get
			{return (DiskGroupTypes)	this.dataObject.diskgrouptype;}

			set
			{this.dataObject.diskgrouptype = Convert.ToInt64(value);}
		}

		public Int64 UncommittedPlatterSpace
		{
			get
			{return dataObject.ucautopromotespace;	}

			set
			{dataObject.ucautopromotespace = value;}
		}
		
		public Int64 LastLogicalPlatter
		{
			get
			{return dataObject.lastlogicalplatter;}

			set
			{dataObject.lastlogicalplatter = value;}
		}
		
		public Int64 FilesInDirectory
		{
			get
			{return dataObject.filesindirectory;}

			set
			{dataObject.filesindirectory = value;}
		}
		
		/// <summary>
		/// Zero and negative stored values read as 500, so the getter never returns less than 1;
		/// the setter still stores the raw value.
		/// </summary>
		public Int64 FilesPerDirectory
		{
			get
			{
				// 500 was the library's default value for many years,
				// just the default for this property.
				if( dataObject.filesperdirectory <= 0 )
					return 500;
				else
					return dataObject.filesperdirectory;
			}

			set
			{dataObject.filesperdirectory = value;}
		}
		
		public Int64 CurrentDirectory
		{
			get
			{return dataObject.currentdirectory;}

			set
			{dataObject.currentdirectory = value;}
		}
		
		public Int64 AdminUsernum
		{
			get
			{return dataObject.adminusernum;}

			set
			{dataObject.adminusernum = value;}
		}
		
		public DiskGroupFlags Flags
		{
			get
			{ return (DiskGroupFlags)dataObject.flags; }

			set
			{ dataObject.flags = Convert.ToInt64(value); }
		}

		public Int64 NumCopies
		{
			get
			{return dataObject.numberofbackups;}

			set
			{dataObject.numberofbackups = value;}
		}
		
		public Int64 CacheNum
		{
			get
			{return dataObject.cachelpnum;}

			set
			{dataObject.cachelpnum = value;}
		}

		/// <summary>
		/// Returns -1 if isEncrypted is false
		/// </summary>
		public Int64 EncryptionType
		{
			// If several encryption bits are set, the first match in this order wins: with both
			// the 128 and 256 bits set the result is 0.
			get 
			{
				// The bits in flags are not mutually exclusive, but are defined in order of use.
				// We'll fall through the conditions as to produce to most appropriate return value.
				if ( this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup128Flag ) )
				{
					return 0;	//Standard EENCRYPT_128
				}
				else if  ( this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup256Flag ) )
				{
					return 6;	//Standard EENCRYPT_256
				}
				else if ( this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupBAD256Flag) )
				{
					return 3;	//Standard EENCRYPT_BAD_256
				}
				else if( this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupCFBFlag ) )
				{
                    return 8;	//Standard EENCRYPT_AES256CFB
				}

				// Also -1 when only the KMS bit is set, although IsEncrypted returns true for that
				// case.
				return	-1;	// isEncrypted is false
			}
		}

        public bool IsEncryptedS3KMS
        {
            get
            {
                // don't need to worry about AES - I-Server only supports S3 KMS with AES
                return this.IsFlaggedWith( DiskGroupFlags.KMSEncryptionFlag );
            }
        }

        /// <summary>
        /// Only the CFB bit counts; a disk group with the 256 bit alone returns false.
        /// </summary>
        public bool IsFIPSApprovedEncryption
        {
            get
            {
                return this.IsFlaggedWith(DiskGroupFlags.EncryptedDiskgroupCFBFlag);
            }
        }

        public Int64 ID
		{
			get
			{return dataObject.diskgroupnum;}

			set
			{this.dataObject.diskgroupnum = value;}
		}

		public string Name
		{
			get
			{ return this.dataObject.diskgroupname; }

			set
			{ this.dataObject.diskgroupname = value; }
		}
		#endregion Accessors

        /// <summary>
        /// All flag checks go through here so they test the raw stored bitmask.
        /// </summary>
        private bool IsFlaggedWith(DiskGroupFlags flag)
        {
            return FlagUtility.IsFlagSet(this.dataObject.flags, flag);
        }

		#region Type and other checks
		/// <summary>
		/// Check whether this diskgroup is encrypted
		/// </summary>
		/// <returns>true - if the <see cref="DiskGroupFlags.EncryptedDiskgroup128Flag"/> or <see cref="DiskGroupFlags.EncryptedDiskgroup256Flag"/>
		/// or <see cref="DiskGroupFlags.EncryptedDiskgroupBAD256Flag"/> or <see cref="DiskGroupFlags.EncryptedDiskgroupCFBFlag"/> bit is set; false - otherwise</returns>
		public bool IsEncrypted()
		{
			//check all encryption bits
			return	(this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup128Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup256Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupBAD256Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupCFBFlag ) ||
				this.IsFlaggedWith( DiskGroupFlags.KMSEncryptionFlag ));
		}
		
		/// <summary>
		/// Check whether this diskgroup is encrypted on base drive
		/// </summary>
		/// <returns>true - if the <see cref="DiskGroupFlags.EncryptedDiskgroup128Flag"/> or <see cref="DiskGroupFlags.EncryptedDiskgroup256Flag"/>
		/// or <see cref="DiskGroupFlags.EncryptedDiskgroupBAD256Flag"/> or <see cref="DiskGroupFlags.EncryptedDiskgroupCFBFlag"/> bit is set; false - otherwise</returns>
		public bool IsOnBaseEncrypted()
		{
			//check all encryption bits
			return	(this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup128Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroup256Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupBAD256Flag ) ||
				this.IsFlaggedWith( DiskGroupFlags.EncryptedDiskgroupCFBFlag ));
		}

		/// <summary>
		/// Check whether this is an S3 type diskgroup
		/// </summary>
		/// <returns>true - if the diskgroup is part of S3, false - otherwise</returns>
		public bool IsS3()
		{
			//check low ordered bits
			long onlyLowBits = this.dataObject.diskgrouptype & 0xFFFFFFF7; //mask sans the NoAutoBackup bit
			// Masking clears bit 3 only, so a type of S3 plus that bit still matches; the mask
			// also drops bits 32 to 63.
			return ((long)DiskGroupTypes.S3 == onlyLowBits);
		}

		/// <summary>
		/// Check whether this is an External FileSystem type diskgroup vs. regular internal filesystem diskgroup
		/// </summary>
		/// <returns>true - if the diskgroup is External FileSystem(whether IDOL or S3), false - otherwise</returns>
		public bool IsImport()
		{
			//check low ordered bits
			long onlyLowBits = this.dataObject.diskgrouptype & 0xFFFFFFF7; //mask sans the NoAutoBackup bit
			return ((long)DiskGroupTypes.Imported == onlyLowBits);

		}

		/// <summary>
		/// Check whether this is a foreign diskgroup or not
		/// </summary>
		/// <returns>true - if the diskgroup is foreign(IDOL, Third Party ECM or S3 vs a regular FS), false - otherwise</returns>
		public bool IsForeign()
		{
			//check low ordered bits
			long onlyLowBits = this.dataObject.diskgrouptype & 0xFFFFFFF7; //mask sans the NoAutoBackup bit
			return ((long)DiskGroupTypes.Foreign == onlyLowBits);
		}

		/// <summary>
		/// A flag test, unlike IsForeign, which tests the type value.
		/// </summary>
		public bool IsForeignDGDeletion()
		{
			return IsFlaggedWith( DiskGroupFlags.ForeignDiskGroupDeletion );
		}

		/// <summary>
		/// Check whether this is a normal diskgroup or not
		/// </summary>
		/// <returns>true - if the diskgroup is normal(regular or backup, but not FullText, Verity, Foreign or External FileSystem), false - otherwise</returns>
		public bool IsNormal()
		{
			// Every type other than the four listed, after masking, counts as normal, including
			// values with no enum name.
			DiskGroupTypes targetType = (DiskGroupTypes)(this.dataObject.diskgrouptype & 0xFFFFFFF7);

			if ( targetType == DiskGroupTypes.FullText
				|| targetType == DiskGroupTypes.Verity
				|| targetType == DiskGroupTypes.Imported
				|| targetType == DiskGroupTypes.Foreign )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks if the diskgroup is a Fulltext diskgroup
		/// </summary>
		/// <returns>Returns true or false</returns>
		public bool IsFullText()
		{
            // Same masking idea as IsS3, but the mask keeps the upper 32 bits. A negative stored
            // type throws OverflowException in Convert.ToUInt64.
            UInt64 cleanedType = Convert.ToUInt64(this.dataObject.diskgrouptype) & ~Convert.ToUInt64(DiskGroupTypes.NoAutoBackup);
            return (Convert.ToUInt64(DiskGroupTypes.FullText)== cleanedType);
		}

		/// <summary>
		/// Checks if the diskgroup is a Verity diskgroup
		/// </summary>
		/// <returns>Returns true or false</returns>
		public bool IsVerity()
		{
            UInt64 cleanedType = Convert.ToUInt64(this.dataObject.diskgrouptype) & ~Convert.ToUInt64(DiskGroupTypes.NoAutoBackup);
            return (Convert.ToUInt64(DiskGroupTypes.Verity) == cleanedType);
		}

        /// <summary>
        /// Checks if this diskgroup is one of the conversion (by-pass) diskgroups used during full-text or verity operations
        /// </summary>
        /// <returns>Returns true or false</returns>
        public bool IsConversionDiskGroup()
        {                        
            // Compares the unmasked type, so a foreign disk group with the NoAutoBackup bit set
            // never counts as a conversion disk group.
            return ((this.dataObject.diskgrouptype == (long)DiskGroupTypes.Foreign) && (IsFlaggedWith(DiskGroupFlags.ConversionDiskGroupFlag)));
        }

		/// <summary>
		/// Flag which prevents content storage in the conversion diskgroup
		/// </summary>
		/// <returns>Returns true or false</returns>
        public bool ConversionDiskGroupDoNotStore
        {
            get 
            {
                return IsFlaggedWith(DiskGroupFlags.ConversionDGNoStoreFlag);
            }
        }

		#endregion Type checks

        /// <summary>
        /// Returns a new DGVolumeID corresponding to the last logical platter used on this DiskGroup
        /// </summary>
        public DGVolumeID GetLastVolumeID()
        {
            // The disk group ID together with LastLogicalPlatter, so it reflects the last logical
            // platter recorded on this record.
            return new DGVolumeID(this.ID, this.LastLogicalPlatter);
        }

        #region ICloneable Members

        /// <summary>
		/// Clone, and create a new underneath dataObject
		/// </summary>
		/// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
		/// <remarks>The type of the returned object is the same type as the source</remarks>
		public new Object Clone()
		{
			//shallow clone of full object, which includes other cloned items
			Diskgroup newObj = (Diskgroup)this.MemberwiseClone();
			//deep clone on the data object
			newObj.dataObject = (diskgroup)this.dataObject.Clone();

			//return it
			return newObj;
		}
		#endregion ICloneable Members
	}

    /// <summary>
    /// List of Diskgroup records.
    /// </summary>
    public class DiskgroupList : DataObjectList<Diskgroup>
    {
        public DiskgroupList()
		{
		}
    }
}
