/*
 * Deletes a file via File.Delete behind an interface allowing substitution.
 */
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3FileAccess : IF3FileAccess
    {
        public void DeleteFile(string path)
        {
            File.Delete(path);
        }
    }
}
