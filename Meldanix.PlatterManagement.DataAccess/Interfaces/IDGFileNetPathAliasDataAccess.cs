/*
 * Looks up and adds DgFileNetPathAlias records, keyed by physical platter, offset and file path.
 * It also reads, adds and updates MigrateNewDocuments records keyed by item number.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDGFileNetPathAliasDataAccess
    {
        DgFileNetPathAlias GetAlias(PhysicalPlatter platter, long offset, string filePath);
        bool AddAlias(DgFileNetPathAlias alias);
        MigrateNewDocuments GetMigrateNewDocuments(long itemnum);
        bool AddMigrateNewDocuments(MigrateNewDocuments mnd);
        /// <summary>
        /// Unlike the add methods, the update returns a long rather than a bool.
        /// </summary>
        long UpdateMigrateNewDocument(MigrateNewDocuments mnd);
    }
}
