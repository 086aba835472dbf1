/*
 * Builds a migration job from the user's source disk groups, document types and date ranges. The
 * job row is inserted as Inactive first so that queued files can reference its JobNum. Each page
 * row the query returns then becomes a queued file, keyed from a buffered key provider. The job is
 * activated only if queuing ran to the end without cancellation, queued at least one file and the
 * status update succeeds. Otherwise the job and its queued and failed files are deleted, and a
 * cancellation is rethrown after that cleanup. The result reports how many files were queued and,
 * on activation, the job number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Schema = FenteLor;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Produces <see cref="PlatterManagement.DataObjects.DGMigratorJob"/> to perform planned file migrations from one disk group to another
    /// Queues files to migrate via information from the database and the user's specifications
    /// </summary>
    internal class DGMigrationJobProducer : IDGMigrationJobProducer
    {
        private IPMSessionContext                   _context;
        private IDGMigrationDataAccess              _dgMigrationDataAccess;
        private IDiskgroupDataAccess                _diskgroupDataAccess;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Session context</param>
        public DGMigrationJobProducer( IPMSessionContext context )
        {
            _context                            = context;
            _dgMigrationDataAccess              = _context.Factory.GetDGMigrationDataAccess();
            _diskgroupDataAccess                = _context.Factory.GetDiskgroupDataAccess();
        } 

        /// <summary>
        /// Produces and queues a migration job for the user.  The job contains all files associated with a specified collection of dates/document types
        /// </summary>
        /// <param name="diskGroups">Diskgroups to find files for</param>
        /// <param name="documentTypes">Document types to find files for</param>
        /// <param name="documentDateRanges">Date ranges use to narrow down files for migration</param>
        /// <param name="destinationDiskGroup">The diskgroup to migrate the selected files to</param>
        /// <param name="flags">User options for migration</param>     
        /// <param name="processAbortThreshold">Process abort threshold</param>
        /// <param name="fileAbortThreshold">File abort threshold</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Information about the queue result</returns>
        public DGMigratorJobQueueResult QueueJob(   List<Common.Core.Model.PlatterManagement.DiskGroupModel>    diskGroups, 
                                                    List<Common.Core.Model.PlatterManagement.DocumentTypeModel>  documentTypes,
                                                    List<Common.Core.Model.PlatterManagement.DateRangeModel>     documentDateRanges,
                                                    Common.Core.Model.PlatterManagement.DiskGroupModel           destinationDiskGroup,
                                                    Common.Core.Model.PlatterManagement.DGMJobFlags              flags,
                                                    long                                processAbortThreshold,
                                                    long                                fileAbortThreshold,
                                                    CancellationToken                   cancellationToken )
        {
            // The destination's database record supplies the ID stored on the job and is also
            // passed to the page query.
            PlatterManagement.DataObjects.Diskgroup destDiskGroup       = _diskgroupDataAccess.GetDiskgroup( destinationDiskGroup.DiskGroupNumber );

            // Create an inactive job.  We'll determine later if we need to remove it from the db before returning
            DGMigratorJobQueueResult        result              = new DGMigratorJobQueueResult();
            // The description records the selected disk group numbers, document type numbers and
            // date ranges, serialized to JSON by ToJSONTruncated.
            string                          jobDescription      = new Common.Core.PlatterManagement.DGMigratorJobDescription( diskGroups.Select( d => d.DiskGroupNumber ).ToList(),
                                                                                                                               documentTypes.Select( d => d.DocumentTypeNum ).ToList(),
                                                                                                                               documentDateRanges.Select( r => new Common.Core.PlatterManagement.DateRange( r.StartDate, r.EndDate ) ).ToList() ).ToJSONTruncated();
            // Inactive status keeps the queue processor, which skips jobs that are not Active,
            // away from this job while its files are still being queued.
            PlatterManagement.DataObjects.DGMigratorJob job = new PlatterManagement.DataObjects.DGMigratorJob
            {
                UserNum                 = _context.User.ID,
                Created                 = DateTime.UtcNow,      
                DestinationDGNum        = destDiskGroup.ID,
                FileAbortThreshold      = fileAbortThreshold,
                Flags                   = flags,
                ProcessAbortThreshold   = processAbortThreshold,
                Status                  = DGMJobStatus.Inactive,
                Description             = jobDescription
            };

            // If the insert fails, the method returns with FilesQueued 0 and JobCreated unset, and
            // no cleanup runs. From here on the code reads job.JobNum.
            if ( !_dgMigrationDataAccess.InsertMigrationJob( job ) )
            {
                _context.Logger.FileTab.Write( "Cannot insert migration job into database." );
                return result;
            }

            // One queued file is created per page row returned.
            using ( IDisposableResults<Schema.itemdatapage> results = _dgMigrationDataAccess.GetItemDataPages( diskGroups, documentTypes, documentDateRanges, destDiskGroup ) )
            {
                // Keys come from this provider rather than the database insert, so each queued row
                // has its number before InsertQueuedFile runs.
                Utility.BufferableMaxNumKeyProvider queuedFileKeyProvider = new Utility.BufferableMaxNumKeyProvider( _context, Schema.LegacyKeys.DBQueuedFileNum, true );
                foreach ( Schema.itemdatapage page in results.Results )
                {
                    // Breaking leaves the rows already inserted; the abort path after the loop
                    // deletes them with the job.
                    if ( cancellationToken.IsCancellationRequested )
                    {
                        break;
                    }

                    PlatterManagement.DataObjects.DGMQueuedFile queuedFile = new PlatterManagement.DataObjects.DGMQueuedFile
                    {
                        QueuedFileNum       = queuedFileKeyProvider.GetKey(),
                        DGMJobNum           = job.JobNum,
                        DiskGroupNum        = page.diskgroupnum,
                        LogicalPlatterNum   = page.logicalplatternum,
                        FilePath            = page.filepath
                    };

                    // A row that fails to insert is logged and skipped without counting. The job
                    // can still be activated if other files were queued.
                    if ( !_dgMigrationDataAccess.InsertQueuedFile( queuedFile ) )
                    {
                        _context.Logger.FileTab.SetData( page.filepath, page.diskgroupnum, page.logicalplatternum );
                        _context.Logger.FileTab.Write( "Could not create a queued file entry in the database." );
                        continue;
                    }

                    result.FilesQueued++;
                }
            }
            // This clears the file context set inside the loop, so the job-level messages below
            // are not tagged with the last page's file.
            _context.Logger.FileTab.SetData( "" );

            // Checks run in order: cancellation, then an empty queue, then activation. Example: a
            // cancel after 50 files were queued still aborts the job even though FilesQueued is
            // 50.
            bool abortJob = false;
            if ( cancellationToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( "Disk Group Migration Job Producer cancelled." );
                abortJob = true;
            }
            else if ( result.FilesQueued == 0 )
            {
                _context.Logger.FileTab.Write( "No files were queued for this job." );
                abortJob = true;
            }
            else if ( !_dgMigrationDataAccess.UpdateMigrationJobStatus( job.JobNum, DGMJobStatus.Active ) )
            {
                _context.Logger.FileTab.Write( $"Could not activate Disk Group Migration Job #: {job.JobNum}." );
                abortJob = true;
            }
            else
            {
                result.JobCreated   = true;
                result.JobNum       = job.JobNum;
                _context.Logger.FileTab.Write( $"{result.FilesQueued} files queued for Disk Group Migration Job #: {result.JobNum}." );
            }

            // On abort the result keeps its FilesQueued count but not JobCreated. For example, a
            // failed activation with 20 files queued returns FilesQueued 20 and JobCreated false.
            // Only a cancellation turns into an exception, and only after cleanup.
            if ( abortJob )
            {
                Cleanup( job );
                cancellationToken.ThrowIfCancellationRequested();
            }
            return result;
        }

        private void Cleanup( PlatterManagement.DataObjects.DGMigratorJob job )
        {
            try
            {
                // Cleanup logs a delete failure instead of throwing, so
                // ThrowIfCancellationRequested in QueueJob still runs afterward.
                _dgMigrationDataAccess.DeleteMigrationJobAndQueuedFailedFiles( job.JobNum );
            }
            catch ( Exception ex )
            {
                _context.Logger.LogError( ex );
                _context.Logger.FileTab.Write( $"Could not delete Disk Group Migration Job #: {job.JobNum}." );
            }
        }
    }
}
