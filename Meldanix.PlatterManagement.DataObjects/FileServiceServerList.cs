/*
 * Adds nothing to DataObjectList; it only names a list of FileServiceServer records.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class FileServiceServerList : DataObjectList<FileServiceServer> { }
}
