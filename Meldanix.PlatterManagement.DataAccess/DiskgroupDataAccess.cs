/*
 * Reads and writes diskgroups, their logical and physical platters, platter templates and paths,
 * encryption keys, file checksums, deleted-file records and queued batch status. Each query is a
 * static IQuery or IModifierQuery, built once, and run with positional arguments in the same order
 * as its Value placeholders. Each query run takes its own data operation from NewDataOperation, so
 * consecutive calls do not share a transaction. Several writes carry expected old values in their
 * WHERE clause, so they report false instead of overwriting a row that another writer has already
 * changed.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Schema = FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
	/// <summary>
	/// Data access for diskgroup-related tables, built on DataAccessBase, which supplies
	/// NewDataOperation, Insert and Delete.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DiskgroupDataAccess : DataAccessBase, IDiskgroupDataAccess
	{
		/// <summary>
		/// Explicit interface implementation that forwards to the inherited Delete, so callers
		/// holding IDiskgroupDataAccess reach the base class behaviour.
		/// </summary>
		bool IDiskgroupDataAccess.Delete<T>(T dataObject)
		{
			return Delete(dataObject);
		}

		#region Constructors

		/// <summary>
		/// The datasource string is passed unchanged to DataAccessBase.
		/// </summary>
		public DiskgroupDataAccess(string datasource)
			: base(datasource)
		{
		}

		#endregion

		#region Static Methods

		#region GetDiskgroup

		/// <summary>
		/// One placeholder, bound to DISKGROUPNUM.
		/// </summary>
		private static readonly IQuery _getDiskgroupByIDQuery =
			Select.From<Schema.diskgroup>()
				.Where.Column(Schema.diskgroup.Columns.DISKGROUPNUM)
				.Equals.Value
			.EndQuery;

		public Diskgroup GetDiskgroup(long diskgroupId)
		{
			// Callers in this class treat a null single-row result as no match.
			return _getDiskgroupByIDQuery.ExecuteAs<Diskgroup>(NewDataOperation(), diskgroupId);
		}

		#endregion

		#region GetDiskgroups

		/// <summary>
		/// The only placeholder is a lower bound on DISKGROUPNUM, which GetDiskgroups fills with 0.
		/// </summary>
		private static readonly IQuery _getDiskgroupsQuery =
			Select.From<Schema.diskgroup>()
				.Where.Column(Schema.diskgroup.Columns.DISKGROUPNUM)
				.GreaterThan.Value
				.OrderAscendingBy.Column(Schema.diskgroup.Columns.DISKGROUPNAME)
			.EndQuery;

		public DiskgroupList GetDiskgroups()
		{
			// Passing 0 to the GreaterThan placeholder leaves out diskgroup number 0 and any
			// negative numbers. The rest come back sorted by DISKGROUPNAME, not by number.
			return _getDiskgroupsQuery.ExecuteListAs<DiskgroupList>(NewDataOperation(), 0);
		}

		#endregion

		#region GetLogicalPlattersForDiskgroup

		private static readonly IQuery _getLogicalPlattersForDiskgroupQuery =
			Select.From<Schema.logicalplatter>()
				.Where.Column(Schema.logicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
			.EndQuery;

		public LogicalPlatterList GetLogicalPlattersForDiskgroup(Diskgroup diskgroup)
		{
			// diskgroup must not be null, because its ID is read before the query runs.
			return _getLogicalPlattersForDiskgroupQuery.ExecuteListAs<LogicalPlatterList>(NewDataOperation(), diskgroup.ID);
		}

		#endregion

		#region GetPhysicalPlatterTmplsForDiskgroup

		private static readonly IQuery _getPhysicalPlatterTmplsForDiskgroupQuery =
			Select.From<Schema.physicalplattertmpl>()
				.Where.Column(Schema.physicalplattertmpl.Columns.DISKGROUPNUM)
				.Equals.Value
			.EndQuery;

		public PhysicalPlatterTmplList GetPhysicalPlatterTmplsForDiskgroup(Diskgroup diskgroup)
		{
			return _getPhysicalPlatterTmplsForDiskgroupQuery.ExecuteListAs<PhysicalPlatterTmplList>(NewDataOperation(), diskgroup.ID);
		}

		#endregion

		#region GetPhysicalPlatterTmplForPhysicalPlatter

		/// <summary>
		/// Placeholders are bound in order: diskgroup number first, then physical platter number.
		/// </summary>
		private static readonly IQuery _getPhysicalPlatterTmplForPhysicalPlatterQuery =
			Select.From<Schema.physicalplattertmpl>()
				.Where.Column(Schema.physicalplattertmpl.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplattertmpl.Columns.PHYSICALPLATTERNUM)
				.Equals.Value
			.EndQuery;

		public PhysicalPlatterTmpl GetPhysicalPlatterTmplForPhysicalPlatter(long diskgroupnum, long physicalplatternum)
		{
			return _getPhysicalPlatterTmplForPhysicalPlatterQuery.ExecuteAs<PhysicalPlatterTmpl>(NewDataOperation(), diskgroupnum, physicalplatternum);
		}

		#endregion

		#region GetAllPhysicalPlatterTmpls

		/// <summary>
		/// Has no WHERE clause and takes no arguments. It returns every template, sorted by
		/// diskgroup and then by physical platter number.
		/// </summary>
		private static readonly IQuery _getPhysicalPlatterTmplsQuery =
			Select.From<Schema.physicalplattertmpl>()
			.OrderAscendingBy.Column(Schema.physicalplattertmpl.Columns.DISKGROUPNUM)
			.OrderAscendingBy.Column(Schema.physicalplattertmpl.Columns.PHYSICALPLATTERNUM)
			.EndQuery;

		public PhysicalPlatterTmplList GetAllPhysicalPlatterTmpls()
		{
			return _getPhysicalPlatterTmplsQuery.ExecuteListAs<PhysicalPlatterTmplList>(NewDataOperation());
		}

		#endregion

		#region GetLogicalPlatterForDiskgroup

		private static readonly IQuery _getLogicalPlatterForDiskgroupQuery =
			Select.From<Schema.logicalplatter>()
				.Where.Column(Schema.logicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.logicalplatter.Columns.LOGICALPLATTERNUM)
				.Equals.Value
			.EndQuery;

		public LogicalPlatter GetLogicalPlatterForDiskgroup(Diskgroup diskgroup, long volumeID)
		{
			// Convenience overload that only unwraps diskgroup.ID.
			return GetLogicalPlatterForDiskgroup(diskgroup.ID, volumeID);
		}

		public LogicalPlatter GetLogicalPlatterForDiskgroup(long diskgroupID, long volumeID)
		{
			// volumeID is matched against LOGICALPLATTERNUM.
			return _getLogicalPlatterForDiskgroupQuery.ExecuteAs<LogicalPlatter>(NewDataOperation(), diskgroupID, volumeID);
		}

		#endregion

		#region GetSpecificPhysicalPlatter

		/// <summary>
		/// The full three-part key: diskgroup, logical platter and physical platter number, bound
		/// in that order.
		/// </summary>
		private static readonly IQuery _getSpecificPhysicalPlatterQuery =
			Select.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.PHYSICALPLATTERNUM)
				.Equals.Value
			.EndQuery;

		public PhysicalPlatter GetSpecificPhysicalPlatter(Diskgroup diskgroup, long logicalPlatterNum, long physicalPlatterNum)
		{
			return GetSpecificPhysicalPlatter(diskgroup.ID, logicalPlatterNum, physicalPlatterNum);
		}

		public PhysicalPlatter GetSpecificPhysicalPlatter(long diskgroupNum, long logicalPlatterNum, long physicalPlatterNum)
		{
			return _getSpecificPhysicalPlatterQuery.ExecuteAs<PhysicalPlatter>(NewDataOperation(), diskgroupNum, logicalPlatterNum, physicalPlatterNum);
		}

		#endregion

		#region InsertLogicalPlatterIfNotExists

		/// <summary>
		/// Check-then-insert. When the row already exists it is neither compared nor updated, and
		/// the method reports success.
		/// </summary>
		public bool InsertLogicalPlatterIfNotExists(LogicalPlatter logicalPlatter)
		{
			bool success;

			// A null from the lookup means no row exists for this diskgroup and logical platter
			// number.
			if (GetLogicalPlatterForDiskgroup(logicalPlatter.DiskgroupID, logicalPlatter.ID) == null)
			{
				// Only this branch can return false, depending on whether the inherited Insert
				// reports success.
				success = Insert(logicalPlatter);
			}
			else
			{
				success = true;
			}

			return success;
		}

		#endregion

		#region GetPhysicalPlattersForLogicalPlatter

		public PhysicalPlatterList GetPhysicalPlattersForLogicalPlatter(LogicalPlatter logicalPlatter, bool sortByDiskSearchOrder)
		{
			return GetPhysicalPlattersForLogicalPlatter(logicalPlatter.DiskgroupID, logicalPlatter.ID, sortByDiskSearchOrder);
		}
		/// <summary>
		/// Has no ORDER BY, so the database decides the row order.
		/// </summary>
		private static readonly IQuery _getPhysicalPlattersForLogicalPlatterQuery =
			Select.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
				.Equals.Value
			.EndQuery;

		/// <summary>
		/// Same filter as the query above, plus ascending DISKSEARCHORDER.
		/// </summary>
		private static readonly IQuery _getPhysicalPlattersForLogicalPlatterWithOrderByQuery =
			Select.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
				.Equals.Value
				.OrderAscendingBy.Column(Schema.physicalplatter.Columns.DISKSEARCHORDER)
			.EndQuery;

		public PhysicalPlatterList GetPhysicalPlattersForLogicalPlatter(long diskgroupnum, long logicalplatternum, bool sortByDiskSearchOrder)
		{
			// sortByDiskSearchOrder only picks one of the two queries; the filter and the
			// arguments are the same either way.
			IQuery query = sortByDiskSearchOrder ? _getPhysicalPlattersForLogicalPlatterWithOrderByQuery : _getPhysicalPlattersForLogicalPlatterQuery;
			return query.ExecuteListAs<PhysicalPlatterList>(NewDataOperation(), diskgroupnum, logicalplatternum);
		}

		#endregion

		#region GetPhysicalPlatterPath

		private static readonly IQuery _getPhysicalPlatterPathsQuery =
			Select.From<Schema.physicalplatterpaths>()
				.Where.Column(Schema.physicalplatterpaths.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatterpaths.Columns.LOGICALPLATTERNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatterpaths.Columns.PHYSICALPLATTERNUM)
				.Equals.Value
			.EndQuery;

		public bool GetPhysicalPlatterPath(
			long diskgroupID, long logicalPlatterID, long physicalPlatterID,
			out PhysicalPlatterPaths ppp)
		{
			// ppp is always assigned, and is null when no path row matches, so callers can rely on
			// the return value alone.
			ppp =  _getPhysicalPlatterPathsQuery.ExecuteAs<PhysicalPlatterPaths>(
				NewDataOperation(),
				diskgroupID,
				logicalPlatterID,
				physicalPlatterID);

			return (ppp != null);
		}

		#endregion

		#region InsertPhysicalPlatterIfNotExists

		/// <summary>
		/// Same check-then-insert pattern as InsertLogicalPlatterIfNotExists, keyed on DiskgroupId,
		/// LogicalPlatterId and ID.
		/// </summary>
		public bool InsertPhysicalPlatterIfNotExists(PhysicalPlatter physicalPlatter)
		{
			bool success;

			if (GetSpecificPhysicalPlatter(physicalPlatter.DiskgroupId, 
				physicalPlatter.LogicalPlatterId, 
				physicalPlatter.ID) == null)
			{
				success = Insert(physicalPlatter);
			}
			else
			{
				success = true;
			}

			return success;
		}

		#endregion

		#region UpdateDiskgroup

		/// <summary>
		/// Writes dg to the row matched only by DISKGROUPNUM. The affected-row count is discarded,
		/// so a missing row goes unreported.
		/// </summary>
		public void UpdateDiskgroup(Diskgroup dg)
		{
			var diskgroupPrimaryKey = new WhereClause();
			diskgroupPrimaryKey.Add(Schema.diskgroup.Columns.DISKGROUPNUM, dg.ID);

			NewDataOperation().Update(dg, diskgroupPrimaryKey);
		}

		/// <summary>
		/// Optimistic update that expects dg.LastLogicalPlatter to be already incremented in
		/// memory. For example, if the stored value is 7 and dg holds 8, the WHERE clause matches 7
		/// and the row is written. If another writer has already stored 8, no row matches and the
		/// method returns false.
		/// </summary>
		public bool UpdateDiskgroupForPromote(Diskgroup dg)
		{
			var diskgroupPrimaryKey = new WhereClause();
			diskgroupPrimaryKey.Add(Schema.diskgroup.Columns.DISKGROUPNUM, dg.ID);
			diskgroupPrimaryKey.Add(Schema.diskgroup.Columns.LASTLOGICALPLATTER, dg.LastLogicalPlatter - 1);

			// Only an update of exactly one row counts as success.
			return NewDataOperation().Update(dg, diskgroupPrimaryKey) == 1;
		}

		#endregion

		#region GetDeletablePlatters

		/// <summary>
		/// Four placeholders. GetDeletablePlatters fills the last two with PLATTERCREATED = 1 and
		/// ONDELETEQUEUE = 0.
		/// </summary>
		private static readonly IQuery _getDeletablePlattersQuery =
			Select.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.PHYSICALPLATTERNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.PLATTERCREATED)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.ONDELETEQUEUE)
				.Equals.Value
				.OrderAscendingBy.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
			.EndQuery;

		public PhysicalPlatterList GetDeletablePlatters(long diskgroupnum, long physicalplatternum)
		{
			// Returns created platters that are not on the delete queue, with the given physical
			// platter number, across all logical platters of the diskgroup, sorted by logical
			// platter number.
			return _getDeletablePlattersQuery.ExecuteListAs<PhysicalPlatterList>(NewDataOperation(), diskgroupnum, physicalplatternum, 1, 0);
		}

		#endregion


		#region Refresh diskgroup

		/// <summary>
		/// Replaces the caller's variable with a newly selected object. Other references to the old
		/// Diskgroup instance keep their old values.
		/// </summary>
		public void RefreshDiskgroup(ref Diskgroup dg)
		{
			var diskgroupPrimaryKey = new WhereClause();
			diskgroupPrimaryKey.Add(Schema.diskgroup.Columns.DISKGROUPNUM, dg.ID);

			dg = NewDataOperation().Select<Diskgroup>(diskgroupPrimaryKey);
		}

		#endregion

		#region DEK

		/// <summary>
		/// Keys are matched by data type and two identifiers, which GetEncryptedDEK binds to the
		/// diskgroup number and the logical platter number.
		/// </summary>
		private static readonly IQuery _getDEKQuery =
			Select.From<Schema.encryptionkey>()
				.Where.Column(Schema.encryptionkey.Columns.ENCRYPTDATATYPE)
				.Equals.Value
				.And.Column(Schema.encryptionkey.Columns.DATAIDENTIFIER1)
				.Equals.Value
				.And.Column(Schema.encryptionkey.Columns.DATAIDENTIFIER2)
				.Equals.Value
			.EndQuery;

		/// <summary>
		/// No row gives null, with flags 0 and encryptiontype -1. More than one row, a row whose
		/// fields disagree with the requested keys, a key length that does not fit its encryption
		/// type, or an unknown encryption type each throws VolumeException.
		/// </summary>
		public string GetEncryptedDEK(EncryptDataType type, long diskgroupnum, long logicalplatternum, out long flags, out long encryptiontype)
		{
			var DEK = _getDEKQuery.ExecuteList<Schema.encryptionkey>(NewDataOperation(), type, diskgroupnum, logicalplatternum);

			// Not finding a key is a normal result, not an error; callers such as InsertDEK test
			// the returned string.
			if (DEK.Count == 0)
			{
				flags = 0;
				encryptiontype = -1;
				return null;
			}

			if (DEK.Count > 1)
			{
				throw new VolumeException("Error retrieved more than one DEK", diskgroupnum, logicalplatternum);
			}

			// Re-checks the returned row against the requested keys before any of its data is
			// used.
			if (DEK[0].encryptdatatype != (long)type)
			{
				throw new VolumeException("Error: DEK has the wrong encryptdatatype", diskgroupnum, logicalplatternum);
			}

			if (DEK[0].dataidentifier1 != diskgroupnum || DEK[0].dataidentifier2 != logicalplatternum)
			{
				throw new VolumeException("Error: DEK has the wrong identifiers", diskgroupnum, logicalplatternum);
			}

			// Encryption type 0 requires key data of exactly 24 characters.
			if (DEK[0].encryptiontype == 0)
			{
				if (DEK[0].encryptkeydata.Length != 24)
				{
					throw new VolumeException("Error the retrieved DEK data was corrupt (AES 128)", diskgroupnum, logicalplatternum);
				}
			}
			else if (DEK[0].encryptiontype == (long)EncryptionType.EnterpriseServer ||
				DEK[0].encryptiontype == (long)EncryptionType.TransitVault ||
				DEK[0].encryptiontype == (long)EncryptionType.AzureKeyVault ||
				DEK[0].encryptiontype == (long)EncryptionType.AwsKms) // we only want the wrapped dek
			{
				// The four key-service types listed above require exactly 44 characters.
				if (DEK[0].encryptkeydata.Length != 44)
				{
					throw new VolumeException("Error the retrieved DEK data was corrupt (AES 256)", diskgroupnum, logicalplatternum);
				}
			}
			else if (DEK[0].encryptiontype == (long)EncryptionType.AwsS3Kms)
			{
				// For AwsS3Kms only an empty value is rejected; any non-empty length passes.
				if (DEK[0].encryptkeydata.Length == 0)
				{
					throw new VolumeException("Error the retrieved DEK data was corrupt (S3 KMS)", diskgroupnum, logicalplatternum);
				}
			}
			else
			{
				// Any encryption type not handled above is rejected, even when the key data is
				// present.
				throw new VolumeException("Error the retrieved DEK with invalid encryptiontype", diskgroupnum, logicalplatternum);
			}

			// The out values are assigned only after every check has passed.
			flags = DEK[0].flags;
			encryptiontype = DEK[0].encryptiontype;
			return DEK[0].encryptkeydata;
		}

		/// <summary>
		/// The insert may fail, for example when a key already exists. For DiskGroup keys, dek and
		/// encryptiontype are then reloaded from the table, so the caller ends up with the stored
		/// key rather than the one it passed. The return value tells whether dek ends up
		/// non-empty and, for other key types, whether the insert succeeded.
		/// </summary>
		public bool InsertDEK(EncryptDataType dataType, long diskgroupnum, long logicalplatternum, long encryptiontype, ref string dek)
		{
			var key = new EncryptionKey();

			key.EncryptDataType = (long)dataType;
			key.DataIdentifier1 = (long)diskgroupnum;
			key.DataIdentifier2 = (long)logicalplatternum;
			key.EncryptKeyData = dek;
			key.EncryptionType = encryptiontype;

			bool inserted = false;
			// Insert errors are swallowed so that, for DiskGroup keys, a failed insert still
			// reaches the read-back below.
			try
			{
				inserted = NewDataOperation().Insert(key);
			}
			catch (System.Exception)
			{
				// don't really care if it throws
				// dek is checked at the end
			}

			// Only DiskGroup keys are read back. For other types, dek keeps the passed value, and
			// true is returned only when the input was non-empty and the insert succeeded.
			if (dataType == EncryptDataType.DiskGroup)
			{
				// Receives the stored flags, which this method does not use.
				long junk = 0;
				// If no row exists, dek becomes null and the method returns false. Exceptions from
				// GetEncryptedDEK are not caught here.
				dek = GetEncryptedDEK(dataType, diskgroupnum, logicalplatternum, out junk, out encryptiontype);
			}

			// Example: a DiskGroup insert that fails on a duplicate still returns true when the
			// stored key reads back non-empty. A non-DiskGroup insert that fails returns false
			// even when dek is non-empty.
			return !string.IsNullOrEmpty(dek) && (inserted || dataType == EncryptDataType.DiskGroup);
		}

		#endregion

		#region Incremental Disk / File Numbering

		/// <summary>
		/// Sets CURRENTDIRECTORY to a new value and resets FILESINDIRECTORY to 1, but only where
		/// the stored CURRENTDIRECTORY still equals the caller's value.
		/// </summary>
		private static IModifierQuery<Schema.diskgroup> _incrementalAddFile1 =
			Meldanix.Data.Update<Schema.diskgroup>.Set.Column(Schema.diskgroup.Columns.CURRENTDIRECTORY).Equals.Value
			.Column(Schema.diskgroup.Columns.FILESINDIRECTORY).Equals.ConstantValue(1)
			.Where.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Value
				.And.Column(Schema.diskgroup.Columns.CURRENTDIRECTORY).Equals.Value
			.EndQuery;

		public bool IncrementCurrentDirectory(Diskgroup diskGroup)
		{
			// Example: with CurrentDirectory 5 in memory, the row moves to 6 with 1 file only if
			// the stored value is still 5; otherwise no row changes and the result is false.
			// diskGroup itself is not updated here; RefreshDiskgroup can reload it.
			return (_incrementalAddFile1.Execute(NewDataOperation(), diskGroup.CurrentDirectory + 1, diskGroup.ID, diskGroup.CurrentDirectory) > 0);
		}

		/// <summary>
		/// The addition happens in the database (FILESINDIRECTORY = FILESINDIRECTORY + 1), not from
		/// an in-memory count, and no directory value is checked.
		/// </summary>
		private static IModifierQuery<Schema.diskgroup> _incrementalAddFile2 =
			Meldanix.Data.Update<Schema.diskgroup>.Set.Column(Schema.diskgroup.Columns.FILESINDIRECTORY).Equals.ThisColumn.Plus.ConstantValue(1)
			.Where.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Value
			.EndQuery;

		public bool IncrementFilesInDirectory(Diskgroup diskGroup)
		{
			// Returns true when the diskgroup row exists; diskGroup.FilesInDirectory is left
			// unchanged.
			return (_incrementalAddFile2.Execute(NewDataOperation(), diskGroup.ID) > 0);
		}

		/// <summary>
		/// Unconditional reset to directory 0 holding 1 file, matched on diskgroup number only.
		/// </summary>
		private static IModifierQuery<Schema.diskgroup> _resetSubfolder =
			Meldanix.Data.Update<Schema.diskgroup>
			.Set.Column(Schema.diskgroup.Columns.CURRENTDIRECTORY).Equals.ConstantValue(0)
			.Column(Schema.diskgroup.Columns.FILESINDIRECTORY).Equals.ConstantValue(1)
			.Where.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Value
			.EndQuery;

		public bool ResetSubfolder(Diskgroup diskgroup)
		{
			// The in-memory object is changed only after the database reports an updated row, so
			// the two stay in step.
			if (_resetSubfolder.Execute(NewDataOperation(), diskgroup.ID) > 0)
			{
				diskgroup.CurrentDirectory = 0;
				diskgroup.FilesInDirectory = 1;

				return true;
			}
			else
			{
				return false;
			}

		}

		#endregion

		#region Look at Deletable Platters

		/// <summary>
		/// Aggregate query giving the lowest LOGICALPLATTERNUM among created, not-deleted platters
		/// with the given physical platter number.
		/// </summary>
		private static readonly IQuery _getMinDeletablePlatterQuery =
			(Select.Columns(Schema.physicalplatter.Columns.LOGICALPLATTERNUM, 
				Schema.physicalplatter.Columns.LOGICALPLATTERNUM.SQLMinOf())
			.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.PHYSICALPLATTERNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.PLATTERCREATED)
				.Equals.ConstantValue(1)
				.And.Column(Schema.physicalplatter.Columns.PLATTERDELETED)
				.Equals.ConstantValue(0)
			).EndQuery;

		public long GetMinDeletablePlatterNumber(Diskgroup diskgroup, PhysicalPlatter basePlatter)
		{
			AggregateDataObject result = _getMinDeletablePlatterQuery.Execute(NewDataOperation(), diskgroup.ID, basePlatter.ID);

			// The aggregate comes back as an untyped value and is converted to long here.
			return System.Convert.ToInt64(result.GetSqlMin(Schema.physicalplatter.Columns.LOGICALPLATTERNUM));
		}

		/// <summary>
		/// Returns every physical platter of the diskgroup from a logical platter number upward,
		/// sorted by logical and then physical number. No created or deleted flags are checked.
		/// </summary>
		private static readonly IQuery _getMinDeletablePlattersQuery =
			Select.From<Schema.physicalplatter>()
				.Where.Column(Schema.physicalplatter.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
				.GreaterThanEquals.Value
				.OrderAscendingBy.Column(Schema.physicalplatter.Columns.LOGICALPLATTERNUM)
				.OrderAscendingBy.Column(Schema.physicalplatter.Columns.PHYSICALPLATTERNUM)
			.EndQuery;

		public PhysicalPlatterList GetMinDeletablePlatters(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, long minimumVolumeNum)
		{
			return _getMinDeletablePlattersQuery.ExecuteListAs<PhysicalPlatterList>(NewDataOperation(), diskgroup.ID, minimumVolumeNum);
		}

		#endregion

		#region File Checksum

		private static readonly IQuery _getFileChecksumQuery =
			Select.From<Schema.filechecksum>()
				.Where.Column(Schema.filechecksum.Columns.DISKGROUPNUM)
				.Equals.Value
				.And.Column(Schema.filechecksum.Columns.LOGICALPLATTERNUM)
				.Equals.Value
				.And.Column(Schema.filechecksum.Columns.FILEPATH)
				.Equals.Value
				.And.Column(Schema.filechecksum.Columns.CHECKSUMTYPE)
				.Equals.Value
			.EndQuery;

		public FileChecksum GetChecksum(long diskgroupnum, long logicalplatternum, string filepath, FileChecksumType type)
		{
			// The enum is cast to long to match CHECKSUMTYPE. filepath must match exactly.
			return _getFileChecksumQuery.ExecuteAs<FileChecksum>(NewDataOperation(), diskgroupnum, logicalplatternum, filepath, (long)type);
		}

		/// <summary>
		/// Inserts without first checking for an existing checksum and returns the inherited Insert
		/// result.
		/// </summary>
		public bool InsertChecksum(long diskgroupnum, long logicalplatternum, string filepath, FileChecksumType type, string checksum, long flags)
		{
			var fc = new FileChecksum
			{
				DiskgroupNum = diskgroupnum,
				LogicalPlatterNum = logicalplatternum,
				FilePath = filepath,
				ChecksumType = type,
				Checksum = checksum,
				Flags = flags
			};

			return NewDataOperation().Insert(fc);
		}

		#endregion

		#region Deleted Files

		public bool RecordDeletedFile(string fullFilePath, PhysicalPlatter platter, long userID, System.DateTime dataSourceTime)
		{
			// DeletedFile builds the row from the path, platter, user ID and time; this method
			// only inserts it.
			return (NewDataOperation().Insert(new DeletedFile(fullFilePath, platter, userID, dataSourceTime)));
		}

		#endregion

		#region counting caches for queued batches

		/// <summary>
		/// A union of two selects, each with its own BATCHNUM placeholder, so the batch number has
		/// to be passed twice.
		/// </summary>
		private static readonly IQuery _isAnyBatchNotCommitted =
			Select.Columns(Schema.archivedqueue.Columns.BATCHNUM)
				.From<Schema.archivedqueue>()
				.Where.Column(Schema.archivedqueue.Columns.BATCHNUM)
				.Equals.Value
				.And.Column(Schema.archivedqueue.Columns.STATUS)
				.NotEquals.ConstantValue(BatchStatus.Committed)
				.Union(
					Select.Columns(Schema.parsedqueue.Columns.BATCHNUM)
						.From<Schema.parsedqueue>()
						.Where.Column(Schema.parsedqueue.Columns.BATCHNUM)
						.Equals.Value
						.And.Column(Schema.parsedqueue.Columns.STATUS)
						.NotEquals.ConstantValue(BatchStatus.Committed)
						.EndQuery)
				.EndQuery;

		public bool IsBatchNotCommitted(long batchNum)
		{
			// Batch number 0 returns false without touching the database. Otherwise true means at
			// least one archived or parsed queue row for the batch is not Committed.
			return batchNum != 0 && _isAnyBatchNotCommitted.Execute<Schema.archivedqueue>(NewDataOperation(), batchNum, batchNum) != null;
		}

		#endregion

		#endregion
	}
}
