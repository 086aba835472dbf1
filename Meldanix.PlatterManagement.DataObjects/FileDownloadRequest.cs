/*
 * Wraps a filedownloadrequest record for a queued request to download one file, identified by job
 * id and type, disk group, logical platter and path, with a priority and queue time. ToFileString
 * renders the file's location in the log format through PMLogging. FileDownloadRequestList is a
 * typed list of these requests.
 */
using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// File Download Request data object
	/// </summary>
	public class FileDownloadRequest : DataObjectContainer<filedownloadrequest>
    {
		#region Accessors

		public Int64 DownloadJobID
		{
			get { return this.dataObject.downloadjobid; }
			set { this.dataObject.downloadjobid = value; }
		}

		public FileDownloadRequestJobType DownloadJobType
		{
			// The job type is stored by an int cast and read back by a plain cast, so an undefined
			// stored number is not rejected.
			get {return (FileDownloadRequestJobType)this.dataObject.downloadjobtype;	}

			set {this.dataObject.downloadjobtype = (int)value;}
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

		///<summary>
		/// The higher the number, the greater the priority
		/// </summary>
		public Int64 Priority
		{
			get { return dataObject.priority; }
			set { dataObject.priority = value; }
		}

		public DateTime TimeQueued
		{
			get { return dataObject.timequeued; }
			set { dataObject.timequeued = value; }
		}
		#endregion Accessors

		/// <summary>
		/// Convert to a DMP logging string.
		/// </summary>
		/// <returns>The DMP log format string</returns>
		public string ToFileString()
		{
			// Passes disk group, logical platter and path in that order; the job id, type and
			// priority are not part of the string.
			return PMLogging.FormatFile( this.DiskGroupNum, this.LogicalPlatterNum, this.FilePath );
		}
	}

	public class FileDownloadRequestList : DataObjectList<FileDownloadRequest>
	{
		public FileDownloadRequestList()
		{
		}
	}
}
