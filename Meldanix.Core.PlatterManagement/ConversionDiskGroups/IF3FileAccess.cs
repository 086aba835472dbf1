/*
 * Exposes deletion of a file by path as one replaceable dependency.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3FileAccess
    {
        void DeleteFile(string path);
    }
}
