using Schema = FenteLor;
using System;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Migrates a single queued file to a destination disk group using a strategy suited to the file's contents
    /// </summary>
    internal class DGMigrationFileProcessor : IDGMigrationFileProcessor
    {
        /// <summary>
        /// The batch cache is built once per processor, so committed-batch lookups are shared
        /// across every file this instance migrates.
        /// </summary>
        private IPMSessionContext           _context;
        private IDGMigrationDataAccess      _migrationDataAccess;
        private CommittedBatchCache         _commitedBatchCache;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Session context</param>
        public DGMigrationFileProcessor( IPMSessionContext context )
        {
            _context                = context;
            _migrationDataAccess    = context.Factory.GetDGMigrationDataAccess();
            _commitedBatchCache     = new CommittedBatchCache( _migrationDataAccess );
        }

        /// <summary>
        /// Migrates a queued file to the destination disk group
        /// </summary>
        /// <param name="job">The job being processed</param>
        /// <param name="fileToMigrate">The file to migrate</param>
        /// <param name="destinationDiskGroup">The disk group to migrate the file to</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>Result of the migration</returns>
        public FileMigrationResult MigrateFile( PlatterManagement.DataObjects.DGMigratorJob job, PlatterManagement.DataObjects.DGMQueuedFile fileToMigrate, long destinationDiskGroup, CancellationToken cancelToken )
        {
            try
            {
                // Pages are disposed when this block exits, including the recursive retry path,
                // which opens its own fresh set.
                using ( IDisposableResults<Schema.itemdatapage> pages = _migrationDataAccess.GetPagesReferencingFile( fileToMigrate ) )
                {
                    // Nothing references the file anymore, so there is nothing to migrate
                    if ( !pages.HasAnyResults )
                    {
                        return FileMigrationResult.Success();
                    }

                    // Only the first page is checked for a batch; a batch number of zero means the
                    // page has no batch and is always accepted.
                    Schema.itemdatapage firstPage   = pages.First;
                    if ( firstPage.batchnum != 0 && !_commitedBatchCache.IsBatchCommitted( firstPage.batchnum ) )
                    {
                        _context.Logger.SetData( fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum );
                        _context.Logger.FileTab.Write( $"Document is part of an uncommitted batch ({firstPage.batchnum})" );
                        // A file in an uncommitted batch is recorded as a failure so it is retried
                        // later rather than being moved mid-batch.
                        return FileMigrationResult.Failure( DGMFailedFileFailureType.BatchNotCommitted, Localization.Strings.GetString( "STR_DGMIGRATION_BATCHNOTCOMMITTED" ) );
                    }

                    // The strategy is chosen from the first page only, then handed every page
                    // referencing the file.
                    FileMigrationResult result      = DetermineFileMigrationStrategy( job, fileToMigrate, firstPage ).PerformMigration( fileToMigrate, destinationDiskGroup, pages, cancelToken );
                    if ( result.Disposition == FileMigrationDisposition.RequiresReprocessing )
                    {
                        // Reprocessing restarts from scratch, re-reading the pages and re-choosing
                        // the strategy; there is no depth limit, so a strategy that keeps asking
                        // for it recurses until the stack runs out.
                        return MigrateFile( job, fileToMigrate, destinationDiskGroup, cancelToken );
                    }
                    return result;
                }
            }
            catch ( FileMigrationException ex )
            {
                _context.Logger.SetData( fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum );
                _context.Logger.LogError( ex );
                // Known failures carry their own result, so the failure type set by the strategy
                // is kept instead of being reported as Unknown.
                return ex.FileMigrationResult;
            }
            catch ( Exception ex )
            {
                _context.Logger.SetData( fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum );
                _context.Logger.LogError( ex );
                // Any other exception becomes an Unknown failure, so one bad file never stops the
                // job loop.
                return FileMigrationResult.Failure( DGMFailedFileFailureType.Unknown, ex.Message );
            }
        }

        /// <summary>
        /// Chooses the strategy used to migrate a file
        /// </summary>
        /// <param name="job">The job being processed</param>
        /// <param name="fileToMigrate">The file to migrate</param>
        /// <param name="firstPage">The first page referencing the file</param>
        /// <returns>The migration strategy for the file</returns>
        private FileMigrationStrategies.IFileMigrationStrategy DetermineFileMigrationStrategy( PlatterManagement.DataObjects.DGMigratorJob job, PlatterManagement.DataObjects.DGMQueuedFile fileToMigrate, Schema.itemdatapage firstPage )
        {
            // The signed check below runs only when a split was chosen, so whole-file migrations
            // skip that database query.
            FileMigrationType   migrationType   = GetFileMigrationType( job, firstPage );
            if ( migrationType == FileMigrationType.FullFileMigration )
            {
                return _context.Factory.DGMigration.GetFullFileMigrationStrategy();
            }

            // Signed documents must keep their file intact
            if ( _migrationDataAccess.IsAnyDocumentDigitallySigned( fileToMigrate ) )
            {
                _context.Logger.FileTab.SetData( fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum );
                _context.Logger.FileTab.Write( "At least one document referencing this file has been digitally signed. Defaulting to full file migration." );
                return _context.Factory.DGMigration.GetFullFileMigrationStrategy();
            }

            // Any type not listed falls back to whole-file migration.
            switch ( migrationType )
            {
                case FileMigrationType.COLDFileMigration:
                    return _context.Factory.DGMigration.GetCOLDFileMigrationStrategy();
                case FileMigrationType.MultipageTiffFileMigration:
                    return _context.Factory.DGMigration.GetMultipageTiffFileMigrationStrategy();
                default:
                    return _context.Factory.DGMigration.GetFullFileMigrationStrategy();
            }
        }

        /// <summary>
        /// Determines the kind of migration a file needs based on the job options and the file's pages
        /// </summary>
        /// <param name="job">The job being processed</param>
        /// <param name="firstPage">The first page referencing the file</param>
        /// <returns>The kind of migration</returns>
        private FileMigrationType GetFileMigrationType( PlatterManagement.DataObjects.DGMigratorJob job, Schema.itemdatapage firstPage )
        {
            // COLD is checked before TIFF, so when both job options are set and both tests pass,
            // the COLD split wins.
            if ( job.SplitCOLDFiles && IsCOLDFile( firstPage.diskgroupnum, firstPage.logicalplatternum, firstPage.filepath ) )
            {
                return FileMigrationType.COLDFileMigration;
            }

            if ( job.SplitTiffs && IsMultipageTiff( firstPage.diskgroupnum, firstPage.logicalplatternum, firstPage.filepath ) )
            {
                return FileMigrationType.MultipageTiffFileMigration;
            }

            return FileMigrationType.FullFileMigration;
        }

        private bool IsCOLDFile( long diskGroupNum, long logicalPlatterNum, string filePath )
        {
            return _migrationDataAccess.AreAllPagesText( diskGroupNum, logicalPlatterNum, filePath );
        }

        private bool IsMultipageTiff( long diskGroupNum, long logicalPlatterNum, string filePath )
        {
            return _migrationDataAccess.AreAllPagesMultipageTiff( diskGroupNum, logicalPlatterNum, filePath );
        }

        /// <summary>
        /// The order of checks in GetFileMigrationType, not these values, sets which kind wins.
        /// </summary>
        private enum FileMigrationType
        {
            FullFileMigration           = 0,
            COLDFileMigration           = 1,
            MultipageTiffFileMigration  = 2,
        }
    }
}
