/*
 * Turns a document's placeholder page records into file identifier entries when the adapter says
 * migration applies.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class FileIdentifierMigrationHandler
    {
        private IFileIdentifierMigrationDataAccess _dataAccess;

        internal FileIdentifierMigrationHandler(IFileIdentifierMigrationDataAccess dataAccess)
        {
            this._dataAccess = dataAccess;
        }

        internal virtual void MigrateFileIdentifiers(IFileIdentifierMigrationConversionDocumentAdapter documentAdapter)
        {
            if (documentAdapter.ShouldMigrateFileIdentifiers)
            {
                foreach (FileIdentifierInfo pageInfo in documentAdapter.GetPlaceholderFileIdentifierInfos())
                {
                    // Entries are inserted one at a time before the placeholder rows are removed;
                    // if an insert throws, the removal is never reached.
                    _dataAccess.InsertFileIdentifierEntry(pageInfo);
                }

                _dataAccess.RemovePlaceholderItemdatapages(documentAdapter.DocumentId);
            }
        }

    }
}
