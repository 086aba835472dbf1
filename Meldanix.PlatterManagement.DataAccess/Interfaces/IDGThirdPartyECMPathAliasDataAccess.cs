/*
 * Gets and adds DgThirdPartyECMPathAlias records keyed by platter, offset and file path, and reads
 * an item's document type by item number.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDGThirdPartyECMPathAliasDataAccess
    {
        DgThirdPartyECMPathAlias GetAlias(PhysicalPlatter platter, long offset, string filePath);
        bool AddAlias(DgThirdPartyECMPathAlias alias);
        long GetItemDocType(long itemNum);
    }
}
