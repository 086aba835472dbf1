/*
 * Defines immutable identifiers for the storage hierarchy: a volume is a disk group plus a logical
 * platter, a copy is a disk group plus a physical platter, a platter carries all three numbers,
 * and a file is a volume plus a relative path, optionally pinned to one physical platter.
 * DGFileInfo adds an offset, a size and document fields to a file ID. Each type compares by value
 * and hashes the same fields through HashCodeCombiner, so instances can serve as dictionary keys.
 * The Get…ID methods derive narrower IDs from wider ones, and ToLogString renders each ID through
 * PMLogging.
 */
using System;
using Meldanix.PlatterManagement.Utility;

namespace Meldanix.PlatterManagement
{
	public class DGVolumeID : IEquatable<DGVolumeID>
	{
		public long DiskGroupNum { get; }
		public long LogicalPlatterNum { get; }

		public DGVolumeID(long diskGroupNum, long logicalPlatterNum)
		{
			DiskGroupNum = diskGroupNum;
			LogicalPlatterNum = logicalPlatterNum;
		}

		/// <summary>
		/// Renders as "[DG:n, LP:m]"; for example, disk group 5 and logical platter 2 give "[DG:5,
		/// LP:2]".
		/// </summary>
		public string ToLogString()
		{
			return PMLogging.FormatVolume(DiskGroupNum, LogicalPlatterNum);
		}

		public bool Equals(DGVolumeID obj)
		{
			return (obj != null) && (DiskGroupNum == obj.DiskGroupNum) && (LogicalPlatterNum == obj.LogicalPlatterNum);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGVolumeID;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		/// <summary>
		/// Hashes the same two numbers that Equals compares, so equal volumes hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeCombiner.CombineHashCodes(DiskGroupNum, LogicalPlatterNum);
		}
	}

	/// <summary>
	/// Names a physical platter within a disk group without its logical platter number.
	/// </summary>
	public class DGCopyID : IEquatable<DGCopyID>
	{
		public DGCopyID(long diskGroupNum, long physicalPlatterNum)
		{
			DiskGroupNum = diskGroupNum;
			PhysicalPlatterNum = physicalPlatterNum;
		}

		public long DiskGroupNum { get; }
		public long PhysicalPlatterNum { get; }

		public string ToLogString()
		{
			return PMLogging.FormatCopy(DiskGroupNum, PhysicalPlatterNum);
		}

		public bool Equals(DGCopyID obj)
		{
			return (obj != null) && (DiskGroupNum == obj.DiskGroupNum) && (PhysicalPlatterNum == obj.PhysicalPlatterNum);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGCopyID;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		public override int GetHashCode()
		{
			return HashCodeCombiner.CombineHashCodes(DiskGroupNum, PhysicalPlatterNum);
		}
	}

	public class DGPlatterID : IEquatable<DGPlatterID>
	{
		public long DiskGroupNum { get; }
		public long LogicalPlatterNum { get; }
		public long PhysicalPlatterNum { get; }

		public DGPlatterID(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum)
		{
			DiskGroupNum = diskGroupNum;
			LogicalPlatterNum = logicalPlatterNum;
			PhysicalPlatterNum = physicalPlatterNum;
		}

		/// <summary>
		/// Keeps the volume's disk group and logical platter and adds the given physical platter.
		/// </summary>
		public DGPlatterID(DGVolumeID volumeID, long physicalPlatterNum)
			: this(volumeID.DiskGroupNum, volumeID.LogicalPlatterNum, physicalPlatterNum)
		{
		}

		/// <summary>
		/// Example: disk group 5, logical platter 2 and physical platter 1 log as "[DG:5, LP:2,
		/// PP:1]".
		/// </summary>
		public string ToLogString()
		{
			return PMLogging.FormatPlatter(DiskGroupNum, LogicalPlatterNum, PhysicalPlatterNum);
		}

		public bool Equals(DGPlatterID obj)
		{
			return (obj != null) && (DiskGroupNum == obj.DiskGroupNum) && (LogicalPlatterNum == obj.LogicalPlatterNum) && (PhysicalPlatterNum == obj.PhysicalPlatterNum);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGPlatterID;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		public override int GetHashCode()
		{
			return HashCodeCombiner.CombineHashCodes(DiskGroupNum, LogicalPlatterNum, PhysicalPlatterNum);
		}

		/// <summary>
		/// Drops the physical platter number, so every copy of one volume maps to an equal
		/// DGVolumeID.
		/// </summary>
		public DGVolumeID GetVolumeID()
		{
			return new DGVolumeID(DiskGroupNum, LogicalPlatterNum);
		}
	}

	/// <summary>
	/// Identifies a file by volume and relative path, not by physical copy.
	/// </summary>
	public class DGFileID : IEquatable<DGFileID>
	{
		public long DiskGroupNum { get; }
		public long LogicalPlatterNum { get; }
		public string FilePath { get; }

		public DGFileID(long diskGroupNum, long logicalPlatterNum, string filePath)
		{
			DiskGroupNum = diskGroupNum;
			LogicalPlatterNum = logicalPlatterNum;
			FilePath = filePath;
		}

		public DGVolumeID GetVolumeID()
		{
			return new DGVolumeID(DiskGroupNum, LogicalPlatterNum);
		}

		public virtual string ToLogString()
		{
			return PMLogging.FormatFile(DiskGroupNum, LogicalPlatterNum, FilePath);
		}

		public bool Equals(DGFileID obj)
		{
			// Paths are compared ignoring case under the current culture, so "A\file1" and
			// "a\FILE1" on the same volume are the same file.
			return (obj != null) && (DiskGroupNum == obj.DiskGroupNum) && (LogicalPlatterNum == obj.LogicalPlatterNum) && FilePath.Equals(obj.FilePath, StringComparison.CurrentCultureIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGFileID;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		public override int GetHashCode()
		{
			// Hashes the path with the same case-insensitive current-culture comparer that Equals
			// uses, so IDs that differ only in path case still hash equal.
			return HashCodeCombiner.CombineHashCodes(DiskGroupNum, LogicalPlatterNum, StringComparer.CurrentCultureIgnoreCase.GetHashCode(FilePath));
		}
	}

	/// <summary>
	/// Adds the physical platter number to a file ID, pinning the file to one copy.
	/// </summary>
	public class DGPhysicalFileID : DGFileID, IEquatable<DGPhysicalFileID>
	{
		public long PhysicalPlatterNum { get; }

		/// <param name="diskGroupNum"></param>
		/// <param name="logicalPlatterNum"></param>
		/// <param name="physicalPlatterNum"></param>
		/// <param name="filePath">The relative file path.</param>
		public DGPhysicalFileID(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, string filePath)
			: base(diskGroupNum, logicalPlatterNum, filePath)
		{
			PhysicalPlatterNum = physicalPlatterNum;
		}

		/// <param name="platter"></param>
		/// <param name="filePath">The relative file path.</param>
		public DGPhysicalFileID(DGPlatterID platter, string filePath)
			: this(platter.DiskGroupNum, platter.LogicalPlatterNum, platter.PhysicalPlatterNum, filePath)
		{
		}

		public DGPhysicalFileID(DGFileID fileID, long physicalPlatterNum)
			: this(fileID.DiskGroupNum, fileID.LogicalPlatterNum, physicalPlatterNum, fileID.FilePath)
		{
		}

		public DGCopyID GetCopyID()
		{
			return new DGCopyID(DiskGroupNum, PhysicalPlatterNum);
		}

		public DGPlatterID GetPlatterID()
		{
			return new DGPlatterID(DiskGroupNum, LogicalPlatterNum, PhysicalPlatterNum);
		}

		public override string ToLogString()
		{
			return PMLogging.FormatPhysicalFile(DiskGroupNum, LogicalPlatterNum, PhysicalPlatterNum, FilePath);
		}

		public bool Equals(DGPhysicalFileID obj)
		{
			// base.Equals binds to the DGFileID overload, which returns false for null before
			// PhysicalPlatterNum is read; the path is compared case-insensitively there.
			return base.Equals(obj) && (PhysicalPlatterNum == obj.PhysicalPlatterNum);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGPhysicalFileID;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		public override int GetHashCode()
		{
			// Starts from the file-level hash so the path hashing matches base equality, then
			// mixes in the physical platter.
			return HashCodeCombiner.CombineHashCodes(base.GetHashCode(), PhysicalPlatterNum);
		}
	}

	/// <summary>
	/// Contains all pertinent information regarding a single document, file in a document, or 
	/// page in a document. Any object that implements this class can be used as input into
	/// PlatterManagement operations.
	/// </summary>
	public class DGFileInfo : IEquatable<DGFileInfo>
	{
		/// <summary>
		/// The disk group, logical platter and path properties below read through to this ID rather
		/// than storing copies.
		/// </summary>
		public DGFileID FileID { get; }

		public long DiskGroupNum => FileID.DiskGroupNum;

		public long LogicalPlatterNum => FileID.LogicalPlatterNum;

		public string FilePath => FileID.FilePath;

		public long Offset { get; }
		public long Size { get; }
		public long DocumentID { get; }
		public long DocumentTypeID { get; }

		public DGFileInfo(DGFileID fileID, long offset, long size, long documentID, long documentTypeID)
		{
			FileID = fileID;
			Offset = offset;
			Size = size;
			DocumentID = documentID;
			DocumentTypeID = documentTypeID;
		}

		public DGVolumeID GetVolumeID()
		{
			return FileID.GetVolumeID();
		}

		public bool Equals(DGFileInfo obj)
		{
			// Two infos are equal when their file IDs match by DGFileID rules and the offset,
			// size, document ID and document type all match.
			return (obj != null) && FileID.Equals(obj.FileID) && (Offset == obj.Offset) && (Size == obj.Size) && 
				(DocumentID == obj.DocumentID) && (DocumentTypeID == obj.DocumentTypeID);
		}

		public override bool Equals(object obj)
		{
			var id = obj as DGFileInfo;
			if (id == null)
			{
				return false;
			}

			return Equals(id);
		}

		public override int GetHashCode()
		{
			// Passes FileID as an object, so its own GetHashCode, including the case-insensitive
			// path hash, feeds the combined value.
			return HashCodeCombiner.CombineHashCodes(FileID, Offset, Size, DocumentID, DocumentTypeID);
		}
	}
}
