/*
 * Gets, adds and deletes DgPathAlias records, identified only by physical platter and file path,
 * with no offset.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDGPathAliasDataAccess
    {
        DgPathAlias GetAlias(PhysicalPlatter platter, string filePath);
        bool AddAlias(DgPathAlias alias);
        bool DeleteAlias(PhysicalPlatter platter, string filePath);
    }
}
