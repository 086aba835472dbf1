/*
 * Extends IDelete with deleting a DGFileInfo through an already mounted platter access, without
 * mounting.
 */
namespace Meldanix.PlatterManagement.Core
{
    internal interface IPMDelete : IDelete
    {
        bool DeleteDGFileFromPlatterNoMount(DGFileInfo dgFileInfo, IMountedPlatterAccess platterAccess, bool bEntireFile, bool bSecure, bool processingIncompleteDelete = false);
    }
}
