/*
 * Declares ID-file operations on a PhysicalPlatter: mark its creation aborted or mark it deleted,
 * and find it or add it under a mount path, each returning bool.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.IDFile
{
    internal interface IIDFileAccess
    {
        bool SetPlatterCreationAborted(PhysicalPlatter platter);

        bool SetPlatterDeleted(PhysicalPlatter platter);

        bool FindInIdFile(PhysicalPlatter platter, string mountPath);
        
        bool AddToIdFile(PhysicalPlatter platter, string mountPath);
    }
}
