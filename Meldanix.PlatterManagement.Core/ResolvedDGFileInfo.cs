/*
 * Holds a disk group file record together with the access path and the physical platter number it
 * was resolved to. The path properties read the stored access path, and GetPhysicalFileID combines
 * the file's disk group, logical platter and path with the physical platter number into one
 * identifier.
 */
namespace Meldanix.PlatterManagement.Core
{
	using AccessPath = Meldanix.PlatterManagement.Core.PlatterAccess.AccessPath;
	using Meldanix.Types;

    // resolved disk group file used internally within Platter Management
	internal class ResolvedDGFileInfo
	{
		protected AccessPath _accessPath;
		
		internal ResolvedDGFileInfo(DGFileInfo fileInfo, AccessPath accessPath, long physicalPlatterNum)
		{
			FileInfo = fileInfo;
			_accessPath = accessPath;
			PhysicalPlatterNum = physicalPlatterNum;
		}
		internal DGPhysicalFileID GetPhysicalFileID()
		{
			return new DGPhysicalFileID(FileInfo.DiskGroupNum, FileInfo.LogicalPlatterNum, PhysicalPlatterNum, FileInfo.FilePath);
		}

		internal DGFileInfo FileInfo { get; private set; }
		internal long PhysicalPlatterNum { get; private set; }
		internal AccessPath AccessPath { get; private set; }

		/// <summary>
		/// Produced by the access path's string conversion.
		/// </summary>
		internal string UniquePath { get => (string)this._accessPath; }
		internal bool IsDDS { get => this._accessPath.IsDDS(); }
		internal bool IsNonUNC { get => this._accessPath.IsNonUNC(); }
		internal bool IsFullFile { get => this._accessPath.IsFullFile(); }
	}
}
