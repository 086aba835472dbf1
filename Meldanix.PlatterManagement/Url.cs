using System.IO;

namespace Meldanix.PlatterManagement
{
	public abstract class Url
	{
		public abstract bool IsFileCRTAccessible();

		public abstract bool IsDDS();

		public abstract bool IsNonUNC();

		public abstract bool IsEncrypted();

		public abstract bool IsFullFile();

		public abstract string GetFileExtension();

		public abstract long GetItemNum();

		public abstract long GetFileTypeNum();

		public abstract string GetRelativePath();

		public abstract long GetDocOffset();

		public abstract long GetDocSize();

		public abstract long get_diskgroupnum();

		public abstract long get_logicalplatternum();

		public abstract long get_physicalplatternum();

		public abstract string GetObfuscatedPath();

		/// <summary>
		/// Assembles the ID from the subclass's disk group, logical platter, physical platter and
		/// relative path getters, so it reflects whatever those overrides return; it is separate
		/// from the abstract GetLoggingData.
		/// </summary>
		public DGPhysicalFileID GetPhysicalFileID()
		{
			return new DGPhysicalFileID(get_diskgroupnum(), get_logicalplatternum(), get_physicalplatternum(), GetRelativePath());
		}

		public abstract DGPhysicalFileID GetLoggingData();

		public abstract Stream GetDocStream();

		public abstract Stream GetFileStream();

		public abstract FileStream GetFullFileStream();

		public abstract Stream GetFullStreamNoTemp();

		public abstract FileStream GetLocalFileStream();
	}
}
