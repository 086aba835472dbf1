/*
 * Provides exceptions tied to a disk group, volume, platter or file info. The disk group, volume
 * and platter exceptions replace the base ErrorCode with one that names the numbers involved.
 * Their constructors store the numbers first and then call initialize, so the code string uses the
 * stored values. DgPathAliasException keeps the default code and carries the file info instead.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement
{
	[ExcludeFromCodeCoverage]
	public class DiskgroupException : PlatterManagementException
	{
		public DiskgroupException(string message, Diskgroup diskgroup)
			: base(message)
		{
			_diskgroupId = diskgroup.ID;

			initialize();
		}

		public DiskgroupException(string message, long diskgroupId)
			: base(message)
		{
			_diskgroupId = diskgroupId;

			initialize();
		}

		private void initialize()
		{
			// Example: disk group 4 gives "Platter Management Disk Group #4 Error".
			ErrorCode = $"Platter Management Disk Group #{_diskgroupId} Error";
		}

		private long _diskgroupId;
	}

	[ExcludeFromCodeCoverage]
	public class VolumeException : PlatterManagementException
	{
		public VolumeException(string message, long diskgroupId, long volumeNumber)
			: base(message)
		{
			_diskgroupId = diskgroupId;
			_volumeNumber = volumeNumber;

			initialize();
		}

		/// <summary>
		/// Reads DiskgroupID and ID from the logical platter, so volume must not be null.
		/// </summary>
		public VolumeException(string message, LogicalPlatter volume)
			: this(message, volume.DiskgroupID, volume.ID)
		{
		}

		public VolumeException(string message, DGVolumeID volume)
			: this(message, volume.DiskGroupNum, volume.LogicalPlatterNum)
		{
		}

		private void initialize()
		{
			// Example: disk group 3 and volume 12 give "Platter Management Volume 3:12 Error".
			ErrorCode = $"Platter Management Volume {_diskgroupId}:{_volumeNumber} Error";
		}

		private long _diskgroupId;
		private long _volumeNumber;
	}

	[ExcludeFromCodeCoverage]
	public class PlatterException : PlatterManagementException
	{
		public PlatterException(string message, PhysicalPlatter platter)
			: this(message, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID)
		{
		}

		public PlatterException(string message, DGPlatterID platter)
			: this(message, platter.DiskGroupNum, platter.LogicalPlatterNum, platter.PhysicalPlatterNum)
		{
		}

		public PlatterException(string message, long diskgroupId, long volumeNumber, long copyNum)
			: base(message)
		{
			_diskgroupId = diskgroupId;
			_volumeNumber = volumeNumber;
			_copyNumber = copyNum;

			initialize();
		}

		private void initialize()
		{
			// Example: 3, 12 and 2 give "Platter Management Platter 3:12:2 Error".
			ErrorCode = $"Platter Management Platter {_diskgroupId}:{_volumeNumber}:{_copyNumber} Error";
		}

		private long _diskgroupId;
		private long _volumeNumber;
		private long _copyNumber;
	}

	[ExcludeFromCodeCoverage]
	public class DiskGroupLockNotObtainedException : DiskgroupException
	{
		/// <summary>
		/// Builds the message from the ID, such as "Lock not obtained on diskgroup 4", and lets
		/// DiskgroupException set the code.
		/// </summary>
		public DiskGroupLockNotObtainedException(long diskgroupId)
			: base($"Lock not obtained on diskgroup {diskgroupId}", diskgroupId)
		{
		}
	}

	public class DgPathAliasException : PlatterManagementException
	{
		/// <summary>
		/// The message ends with the file ID's log form, such as "[DG:1, LP:2] " followed by the
		/// path; the full info stays available through FileInfo.
		/// </summary>
		public DgPathAliasException(DGFileInfo fileInfo)
			: base("Centera key (dgpathalias) missing for " + fileInfo.FileID.ToLogString())
		{
			FileInfo = fileInfo;
		}

		public DGFileInfo FileInfo { get; }
	}
}
