/*
 * Immutable reference to stored content by disk group, logical platter, relative path, length and
 * text encoding.
 */
using System.Text;
using Meldanix.Common;

namespace Meldanix.PlatterManagement
{
	public class StorageRef
	{
		public long DiskgroupId { get; }
		public long LogicalPlatterId { get; }
		public string RelativePath { get; }
		public long Length { get; }
		public Encoding TextEncoding { get; }

		private StorageRef()
		{
			//used in .sql compatibility test
		}

		/// <summary>
		/// Runs Guard checks on the two IDs, the length and the path before assigning them; the
		/// encoding is not checked.
		/// </summary>
		public StorageRef(long diskgroupId, long logicalPlatterId, long length, string relativePath, Encoding textEncoding)
		{
			Guard.VerifyArgumentNotZero(diskgroupId, "diskgroupId");
			Guard.VerifyArgumentNotZero(logicalPlatterId, "logicalPlatterId");
			Guard.VerifyArgumentNotZero(length, "length");
			Guard.StringIsNotNullOrEmpty(relativePath, "relativePath");

			DiskgroupId = diskgroupId;
			LogicalPlatterId = logicalPlatterId;
			Length = length;
			RelativePath = relativePath;
			TextEncoding = textEncoding;
		}

		public StorageRef WithEncoding(Encoding textEncoding)
		{
			// Copies the fields into a new instance through the public constructor, so the same
			// Guard checks run again.
			return new StorageRef(DiskgroupId, LogicalPlatterId, Length, RelativePath, textEncoding);
		}
	}
}
