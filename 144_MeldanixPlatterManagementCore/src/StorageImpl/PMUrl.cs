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
		/// The logging id combines the platter numbers with the unique path, so it fails wherever
		/// GetUniquePath throws.
		/// </summary>
		public override DGPhysicalFileID GetLoggingData()
		{
			return new DGPhysicalFileID(diskgroupnum, logicalplatternum, physicalplatternum, GetUniquePath());
		}
	}
}
