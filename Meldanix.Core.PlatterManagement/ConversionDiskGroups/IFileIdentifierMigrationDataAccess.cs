/*
 * Stores migrated file identifier entries and deletes an item's placeholder itemdatapages rows.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IFileIdentifierMigrationDataAccess
    {
        void InsertFileIdentifierEntry(FileIdentifierInfo fileIdentifierInfo);

        void RemovePlaceholderItemdatapages(long itemNum);
    }
}
