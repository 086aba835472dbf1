/*
 * Declares diskgroup access: its Diskgroup, getting or loading a volume access by number, and
 * inserting a volume access.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal interface IDGAccess
    {
        Diskgroup DiskGroup { get;  }

        IDGVolumeAccess GetVolume(long volumenum);

        IDGVolumeAccess LoadVolume(IPMSessionContext context, long volumenum);

        void InsertDGAccess(IDGVolumeAccess volumeAccess);
    }
}
