/*
 * Declares access to one volume of a disk group: its identity, flags for which platter types it
 * holds, platter accessors kept in a search order, and a long state value used to detect or
 * trigger reloads of the volume data.
 */
using System.Collections.Generic;

using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
	internal interface IDGVolumeAccess
	{
		Diskgroup DiskGroup { get; }
		long VolumeNum { get; }
		bool ContainsFileNetPlatter { get; }
		bool Contains3rdPartyECMPlatter { get; }
		List<IDGPlatterAccess> PlatterAccessInSearchOrder { get; }

		DGVolumeID GetVolumeID();
		string GetDEK (IPMSessionContext context, bool bCreateMissingDEK = true);
		void CreateAccessObjects (IPMSessionContext context, bool shouldGetVolumeDEK);
		bool WasVolumeDataReloaded (long lastState);
		long GetLastVolumeDataState ();
		/// <summary>
		/// Takes the same long state type that GetLastVolumeDataState returns; forceReload defaults
		/// to false when omitted.
		/// </summary>
		bool ReloadVolumeData (IPMSessionContext context, long lastState, bool forceReload = false);
		IDGPlatterAccess GetPlatterAccess(long platterNum);
		bool HasLatestPlatterPaths (IPMSessionContext context);
	}

}
