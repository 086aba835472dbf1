/*
 * Wraps one cloudfileactionqueue row, exposing each column as a typed property that reads and
 * writes the row directly. The action column is stored as a long and cast to and from
 * CloudFileActionType. The helper methods combine the disk group, logical platter and physical
 * platter numbers into log text or composite IDs. CloudFileActionQueueList adds no members of its
 * own.
 */
using Meldanix.Common;
using FenteLor;
using System;
using Meldanix.Data.Legacy;

using Logger = Meldanix.PlatterManagement.PMLogging;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class CloudFileActionQueue : DataObjectContainer<cloudfileactionqueue>
	{
		public long DiskGroupNum
		{
			get
			{
				return dataObject.diskgroupnum;
			}

			set
			{
				dataObject.diskgroupnum = value;
			}
		}

		public long LogicalPlatterNum
		{
			get
			{
				return dataObject.logicalplatternum;
			}

			set
			{
				dataObject.logicalplatternum = value;
			}
		}

		public string FilePath
		{
			get
			{
				return dataObject.filepath;
			}

			set
			{
				dataObject.filepath = value;
			}
		}

		public long PhysicalPlatterNum
		{
			get
			{
				return dataObject.physicalplatternum;
			}

			set
			{
				dataObject.physicalplatternum = value;
			}
		}

		public CloudFileActionType Action
		{
			get
			{
				// The stored long is cast without a range check, so a value with no enum name
				// comes back as that raw number.
				return (CloudFileActionType)dataObject.action;
			}

			set
			{
				dataObject.action = (long)value;
			}
		}

		/// The file offset in bytes if uploading/downloading part of a large file
		public long Offset
		{
			get
			{
				return dataObject.offset;
			}

			set
			{
				dataObject.offset = value;
			}
		}

		public long FileSize
		{
			get
			{
				return dataObject.filesize;
			}

			set
			{
				dataObject.filesize = value;
			}
		}

		public static class PriorityLevels
		{
			// Pick a base priority that is easy to arbitrarily raise/lower
			public const long Upload_Normal = 1;
		}

		public long Priority
		{
			get
			{
				return dataObject.priority;
			}

			set
			{
				dataObject.priority = value;
			}
		}

		public DateTime TimeQueued
		{
			get
			{
				return dataObject.timequeued;
			}

			set
			{
				dataObject.timequeued = value;
			}
		}

		public DateTime LastFailedAttempt
		{
			get
			{
				return dataObject.lastfailedattempt;
			}

			set
			{
				dataObject.lastfailedattempt = value;
			}
		}

		/// <summary>
		/// Any action other than Upload or ReUpload gives false, including values with no enum
		/// name.
		/// </summary>
		public bool IsAnyUpload
		{
			get
			{
				return Action == CloudFileActionType.Upload ||
					Action == CloudFileActionType.ReUpload;
			}
		}

		public string ToPhysicalFileString()
		{
			// The values are read at call time, so the text reflects the row as it stands when
			// this is called.
			return Logger.FormatPhysicalFile(DiskGroupNum, LogicalPlatterNum, PhysicalPlatterNum, FilePath);
		}

		/// <summary>
		/// Each call builds a new ID from the current column values; later changes to the row do
		/// not affect IDs already returned.
		/// </summary>
		public DGVolumeID GetDGVolumeID()
		{
			return new DGVolumeID(this.DiskGroupNum, this.LogicalPlatterNum);
		}

		public DGCopyID GetDGCopyID()
		{
			return new DGCopyID(this.DiskGroupNum, this.PhysicalPlatterNum);
		}

		public DGPlatterID GetDGPlatterID()
		{
			// Unlike the volume ID (disk group plus logical platter) and the copy ID (disk group
			// plus physical platter), this one carries all three numbers.
			return new DGPlatterID(this.DiskGroupNum, this.LogicalPlatterNum, this.PhysicalPlatterNum);
		}
	}

	public class CloudFileActionQueueList : DataObjectList<CloudFileActionQueue>
	{
	}
}
