/*
 * Wraps a filecachestatus record for one cached file, identified by cache number, disk group,
 * logical platter, path and offset. It also records when the file was cached and last accessed,
 * and its size. Each property reads or writes one field of the record. FileCacheStatusList is a
 * typed list of these entries.
 */
using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Declares no constructor, so instances start from whatever record the container's
	/// parameterless base constructor supplies.
	/// </summary>
	public class FileCacheStatus : DataObjectContainer<filecachestatus>
    {
		public Int64 LocalCloudCacheNum
		{
			get { return this.dataObject.lclcloudcachenum; }
			set { this.dataObject.lclcloudcachenum = value; }
		}

		public Int64 DiskGroupNum
		{
			get { return this.dataObject.diskgroupnum; }
			set { this.dataObject.diskgroupnum = value; }
		}

		public Int64 LogicalPlatterNum
		{
			get { return this.dataObject.logicalplatternum; }
			set { this.dataObject.logicalplatternum = value; }
		}

		public string FilePath
		{
			get { return this.dataObject.filepath; }
			set { this.dataObject.filepath = value; }
		}

		public DateTime TimeCached
		{
			get { return this.dataObject.timecached; }
			set { this.dataObject.timecached= value; }
		}

		public DateTime LastAccessed
		{
			get { return this.dataObject.lastaccessed; }
			set { this.dataObject.lastaccessed = value; }
		}

		public Int64 FileSize
		{
			get {return this.dataObject.filesize;}
			set {this.dataObject.filesize = value;}
		}

		public Int64 Offset
		{
            get { return this.dataObject.offset; }
            set { this.dataObject.offset = value; }
        }
    }

	public class FileCacheStatusList : DataObjectList<FileCacheStatus>
	{
		public FileCacheStatusList() : base()
		{
		}
	}
}
