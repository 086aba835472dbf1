/*
 * Reads and writes object-storage records: S3 buckets and providers, file objects keyed by disk
 * group, logical platter and file path, their encryption keys, upload-queue entries and bad-file
 * rows. Each public method opens a new data operation and either runs one of the static prebuilt
 * queries below or calls the base Insert or Delete. A file object can be inserted with a
 * placeholder stored date and later completed by FinalizeFileObject, which matches on the same
 * disk group, logical platter and path triple used by the lookup, reference-count and upload-queue
 * methods. Arguments bind to a query's Value placeholders by position, so each object array must
 * follow the placeholder order of its query.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.PlatterManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
	[ExcludeFromCodeCoverage]
	public class ObjectStorageDataAccess : DataAccessBase, IObjectStorageDataAccess
	{
		public ObjectStorageDataAccess(string dataSourceName) : base(dataSourceName)
		{

		}

		public S3Bucket GetBucket(long s3bucketnum)
		{
			// The single array element binds the one Value placeholder, the bucket number.
			return _getBucketQuery.ExecuteAs<S3Bucket>(this.NewDataOperation(), new object[] { s3bucketnum });
		}

		public S3Bucket GetBucketForPlatter(PhysicalPlatter platter)
		{
			// The bucket comes from the platter's S3BucketNum alone, and a null platter throws
			// NullReferenceException before any query runs.
			return this.GetBucket(platter.S3BucketNum);
		}

		public IEnumerable<S3Bucket> GetBucketsForProvider(long providerNum)
		{
			// Buckets come back sorted by bucket name ascending, as set in
			// _getBucketsForProviderQuery.
			return _getBucketsForProviderQuery.ExecuteListAs<S3BucketList>(this.NewDataOperation(), new object[] { providerNum });
		}

		public S3Provider GetProvider(long s3providernum)
		{
			return _getProviderQuery.ExecuteAs<S3Provider>(this.NewDataOperation(), new object[] { s3providernum });
		}

		public IEnumerable<S3Provider> GetProviders()
		{
			// The empty array matches a query with no Value placeholders; providers are sorted by
			// provider name.
			return _getProvidersQuery.ExecuteListAs<S3ProviderList>(this.NewDataOperation(), new object[0]);
		}

		/// <summary>
		/// When shouldSetDateStored is false the row carries BelviZaEmptyTime as its stored date
		/// until FinalizeFileObject writes the database time and final size.
		/// </summary>
		public FileObject InsertFileObject(long diskgroupnum, long logicalplatternum, string filepath, long filesize, bool shouldSetDateStored)
		{
			var fileObject = new FileObject
			{
				DiskGroupNum = diskgroupnum,
				LogicalPlatterNum = logicalplatternum,
				FilePath = filepath,
				DateStored = (shouldSetDateStored ? GetDatabaseTime() : BelviZaEmptyTime.Value),
				FileSize = filesize
			};
			Insert(fileObject);
			// The same instance handed to Insert is returned to the caller.
			return fileObject;
		}

		public FileObject GetFileObject(long diskgroupnum, long logicalplatternum, string filepath)
		{
			// Arguments follow the placeholder order disk group, logical platter, file path.
			return _getFileObjectQuery.ExecuteAs<FileObject>(this.NewDataOperation(), new object[] { diskgroupnum, logicalplatternum, filepath });
		}

		public IEnumerable<S3DiskGroupModel> GetS3DiskGroupsForBucketWithStats(long bucketNum)
		{
			var ret = new List<S3DiskGroupModel>();

			// The query inner-joins physical platters and file objects, so a disk group in the
			// bucket with no file objects yields no row and is missing from the result.
			foreach (var result in _getDiskGroupsForBucketWithStats.ExecuteList(this.NewDataOperation(), new object[] { bucketNum }))
			{
				var dg = result.GetDataObject<diskgroup>();

				result.GetDataObject<fileobject>();

				var model = new S3DiskGroupModel
				{
					DiskGroupName = dg.diskgroupname,
					DiskGroupNumber = dg.diskgroupnum,
					Objects = result.GetSqlCount(fileobject.Columns.FILENUM).Value,
					TotalSize = Convert.ToInt64(result.GetSqlSum(fileobject.Columns.FILESIZE).Value)
				};

				ret.Add(model);
			}

			return ret;
		}

		public void DeleteFileObject(FileObject fileObject)
		{
			Delete(fileObject);
		}

		public bool DeleteEncryptionKey(FileObject fileObject)
		{
			// The disk group number binds DATAIDENTIFIER1 and the file object's Num binds
			// DATAIDENTIFIER2, with the key type fixed to DiskGroupFile; true means at least one
			// key row was removed.
			return _deleteEncryptionKeyForFileObjectQuery.Execute(this.NewDataOperation(), new object[] { fileObject.DiskGroupNum, fileObject.Num }) > 0L;
		}

		public long FileObjectReferenceCount(FileObject fileObject)
		{
			// Counts item data pages that point at the same disk group, logical platter and path,
			// so zero means no page still references this file object.
			return _pagesReferencingFileObjectCount.Execute(this.NewDataOperation(), new object[] { fileObject.DiskGroupNum, fileObject.LogicalPlatterNum, fileObject.FilePath }).GetSqlCount(itemdatapage.Columns.ITEMNUM).Value;
		}

		public bool FileExistsInUploadCache(FileObject fileObject)
		{
			// Only queued S3Upload actions count; other action types for the same path return
			// false.
			return _getUploadCacheEntry.Execute(this.NewDataOperation(), new object[] { fileObject.DiskGroupNum, fileObject.LogicalPlatterNum, fileObject.FilePath }) != null;
		}

		public bool DeleteUploadCacheEntry(FileObject fileObject)
		{
			// Deletes only the S3Upload entry for this triple and reports true when at least one
			// row went.
			return _deleteUploadCacheEntry.Execute(this.NewDataOperation(), new object[] { fileObject.DiskGroupNum, fileObject.LogicalPlatterNum, fileObject.FilePath }) > 0L;
		}

		public void FinalizeFileObject(long diskGroupNum, long logicalPlatterNum, string filePath, long fileSize)
		{
			// The SET values come first, time then size, followed by the three WHERE values,
			// matching the placeholder order of _updateFileObjectDateStoredAndSize; every row with
			// that triple is updated.
			_updateFileObjectDateStoredAndSize.Execute(this.NewDataOperation(), new object[] { GetDatabaseTime(), fileSize, diskGroupNum, logicalPlatterNum, filePath });
		}

		public bool DeleteBadFileEntry(FileObject fileObject)
		{
			// Bad-file rows are matched on the file number alone, with no disk group in the
			// condition.
			return _deleteBadFileForFilenumQuery.Execute(this.NewDataOperation(), new object[] { fileObject.Num }) > 0L;
		}

		private static IQuery _getBucketQuery =
			Select
				.From<s3bucket>()
				.Where.Column(s3bucket.Columns.S3BUCKETNUM).Equals.Value
			.EndQuery;

		private static IQuery _getBucketsForProviderQuery =
			Select
				.From<s3bucket>()
				.Where.Column(s3bucket.Columns.S3PROVIDERNUM).Equals.Value
				.OrderAscendingBy.Column(s3bucket.Columns.S3BUCKETNAME)
			.EndQuery;

		private static IQuery _getProviderQuery =
			Select
				.From<s3provider>()
				.Where.Column(s3provider.Columns.S3PROVIDERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getProvidersQuery =
			Select
				.From<s3provider>()
				.OrderAscendingBy.Column(s3provider.Columns.S3PROVIDERNAME)
			.EndQuery;

		private static IQuery _getFileObjectQuery =
			Select
				.From<fileobject>()
				.Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
					.And.Column(fileobject.Columns.LOGICALPLATTERNUM).Equals.Value
					.And.Column(fileobject.Columns.FILEPATH).Equals.Value
			.EndQuery;

		/// <summary>
		/// Groups are tied to the bucket through their physical platters, and file objects are
		/// joined on disk group and logical platter number, so each file meets only its own
		/// platter in the count and sum.
		/// </summary>
		private static IQuery _getDiskGroupsForBucketWithStats =
			Select
				.Columns(
					diskgroup.Columns.DISKGROUPNAME,
					diskgroup.Columns.DISKGROUPNUM,
					FunctionExtensions.SQLCountOf(fileobject.Columns.FILENUM),
					FunctionExtensions.SQLSumOf(fileobject.Columns.FILESIZE, true)
				)
				.From<diskgroup>()
				.InnerJoin<physicalplatter>()
				.On.Column(diskgroup.Columns.DISKGROUPNUM).Equals.Column(physicalplatter.Columns.DISKGROUPNUM)
				.InnerJoin<fileobject>()
				.On.Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Column(fileobject.Columns.DISKGROUPNUM)
					.And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).Equals.Column(fileobject.Columns.LOGICALPLATTERNUM)
				.Where.Column(physicalplatter.Columns.S3BUCKETNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// ConstantValue fixes the key type inside the query, so only the two identifiers are bound
		/// at run time.
		/// </summary>
		private static IModifierQuery<encryptionkey> _deleteEncryptionKeyForFileObjectQuery =
			Meldanix.Data.Delete<encryptionkey>
				.Where.Column(encryptionkey.Columns.ENCRYPTDATATYPE).Equals.ConstantValue(EncryptDataType.DiskGroupFile)
					.And.Column(encryptionkey.Columns.DATAIDENTIFIER1).Equals.Value
					.And.Column(encryptionkey.Columns.DATAIDENTIFIER2).Equals.Value
			.EndQuery;

		private static IQuery _pagesReferencingFileObjectCount =
			Select
				.Columns(FunctionExtensions.SQLCountOf(itemdatapage.Columns.ITEMNUM))
				.From<itemdatapage>()
				.Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
				.And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
				.And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
			.EndQuery;

		private static IQuery _getUploadCacheEntry =
			Select
				.From<cloudfileactionqueue>()
				.Where.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.ACTION).Equals.ConstantValue(CloudFileActionType.S3Upload)
			.EndQuery;

		private static IModifierQuery<cloudfileactionqueue> _deleteUploadCacheEntry =
			Meldanix.Data.Delete<cloudfileactionqueue>
				.Where.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
					.And.Column(cloudfileactionqueue.Columns.ACTION).Equals.ConstantValue(CloudFileActionType.S3Upload)
			.EndQuery;

		/// <summary>
		/// Two SET placeholders precede the three WHERE placeholders, giving five values in total.
		/// </summary>
		private static IModifierQuery<fileobject> _updateFileObjectDateStoredAndSize =
			Meldanix.Data.Update<fileobject>
				.Set.Column(fileobject.Columns.DATESTORED).Equals.Value
				.Column(fileobject.Columns.FILESIZE).Equals.Value
				.Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
					.And.Column(fileobject.Columns.LOGICALPLATTERNUM).Equals.Value
					.And.Column(fileobject.Columns.FILEPATH).Equals.Value
			.EndQuery;

		private static IQuery _getSystemSettingsRegion =
			Select
				.Columns(systemsettings.Columns.SETTINGVALUE)
				.From<systemsettings>()
				.Where.Column(systemsettings.Columns.SETTINGNUM).Equals.ConstantValue(SystemSetting.PMS3ProviderRegionOverride)
					.And.Column(systemsettings.Columns.SETTINGNAME).Equals.Value
			.EndQuery;

		private static IModifierQuery<s3dgabadfile> _deleteBadFileForFilenumQuery =
			Meldanix.Data.Delete<s3dgabadfile>
				.Where.Column(s3dgabadfile.Columns.FILENUM).Equals.Value
			.EndQuery;
	}
}
