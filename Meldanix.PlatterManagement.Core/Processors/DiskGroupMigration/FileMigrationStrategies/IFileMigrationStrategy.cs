using System.Threading;

using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration.FileMigrationStrategies
{
    /// <summary>
    /// Migrates a file to S3, handles all file types.
    /// </summary>
    internal interface IFileMigrationStrategy
    {
        /// <summary>
        /// Perform the migration.  It will create a new mount with the destination platter, retrieve the file, and use
        /// the identified download method to write the image bytes to the new mount.  The data from the itemdata / doctype / page
        /// tiles will be used to update system databases.
        /// </summary>
        /// <param name="fileToMigrate">DB control information for the file being migrated.</param>
        /// <param name="destinationDiskGroup">Where the image will be uploaded to</param>
        /// <param name="pagesReferencingFile">image iterator that will return itemdata page objects that reference the file.</param>
        /// <param name="cancelToken">Facility for cancelling an in-progress download.</param>
        FileMigrationResult PerformMigration(
            DGMQueuedFile fileToMigrate, long destinationDiskGroup,
            IDisposableResults<itemdatapage> pagesReferencingFile, CancellationToken cancelToken);
    }
}
