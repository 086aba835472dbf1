/*
 * Declares building a partial file path for a Diskgroup from a default extension.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IGenFilePath
    {
        string GeneratePartialPath(Diskgroup diskgroup, string defaultExtension);
    }
}
