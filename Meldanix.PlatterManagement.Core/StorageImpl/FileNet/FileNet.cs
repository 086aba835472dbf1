using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.StorageImpl.FileNet
{
	/// <summary>
	/// FileNet impl class
	/// </summary>
	internal class FileNet : IFileNet
	{
		#region Data members
		IPMSessionContext _context;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		internal FileNet( IPMSessionContext context )
		{
			_context = context;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Determines if the given Diskgroup contains a FileNet platter.
		/// </summary>
		/// <param name="diskgroupID">Diskgroup ID.</param>
		/// <returns>True if the Diskgroup contains a FileNet platter.</returns>
		public bool DiskGroupContainsFileNet(long diskgroupID)
		{
			// Look up the diskgroup
			var diskgroup= _context.Factory.GetDiskgroupDataAccess().GetDiskgroup( diskgroupID );

			// Call the other implementation with the diskgroup and the last logical platter
			return ContainsFileNetPlatter(diskgroupID, diskgroup.LastLogicalPlatter);
		}

		/// <summary>
		/// Determines if the given logical platter contains a FileNet platter.
		/// </summary>
		/// <param name="diskgroupID">Diskgroup ID.</param>
		/// <param name="logicalplatterID">Logical platter ID.</param>
		/// <returns>True if FileNet platter.</returns>
		public bool ContainsFileNetPlatter(long diskgroupID, long logicalplatterID)
		{
			return _context.Factory.GetAccessProvider().GetVolumeAccess( diskgroupID, logicalplatterID ).ContainsFileNetPlatter;
		}
		#endregion
	}
}
