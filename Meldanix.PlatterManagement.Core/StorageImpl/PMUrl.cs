namespace Meldanix.PlatterManagement.Core.StorageImpl
{
	abstract internal class PMUrl : Url
	{
		/// <summary>
		/// Unique path of the file 
		/// </summary>
		internal abstract string GetUniquePath();
    internal abstract long GetFileSize();

		/// <summary>
		/// The disk group and platter numbers read as properties (Url's get_ methods).
		/// </summary>
		internal long diskgroupnum { get { return get_diskgroupnum(); } }

		internal long logicalplatternum { get { return get_logicalplatternum(); } }

		internal long physicalplatternum { get { return get_physicalplatternum(); } }

		/// <summary>
		/// The logging id combines the platter numbers with the unique path, so it fails wherever
		/// GetUniquePath throws.
		/// </summary>
		public override DGPhysicalFileID GetLoggingData()
		{
			return new DGPhysicalFileID(diskgroupnum, logicalplatternum, physicalplatternum, GetUniquePath());
		}
	}
}
