using System;
using Meldanix.Logging;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Contains delete functionality for the Platter Management component
    /// </summary>
    internal class Delete : IPMDelete, IDelete
    {
        /// <summary>
        /// Display type 65 is the one page type still deleted from a foreign disk group when that
        /// group does not allow foreign deletion; the numeric value is taken as it stands.
        /// </summary>
        private const DisplayType AnnotationXmlDisplayType = (DisplayType)65;

        /// <summary>
        /// Platters whose storage system equals this value always qualify for the incomplete delete
        /// queue, whatever their WORM flag or drive.
        /// </summary>
        private const long CommonCloudStorageSystem = 1001;

        private IPMSessionContext _context;

        /// <summary>
        /// Constructor
        /// </summary>
        internal Delete( IPMSessionContext context )
        {
            _context = context;
        }

        /// <summary>
        /// Deletes the document from all platters that have been created.
        /// </summary>
        /// <param name="pageInfo">The page info containing the disk group and file to be deleted.</param>
        /// <param name="bSecure">
        /// 'true' to perform a secure delete; otherwise 'false'
        /// </param>
        /// <exception cref="VolumeException">Thrown when the disk group object or supported platters are null.</exception>
        public void DeletePageFromAllPlatters( DGPageInfo pageInfo, bool bSecure = false )
        {
            // Only core documents backed by a physical file have anything to delete on a platter;
            // every other page returns without touching the database or storage.
            if( !pageInfo.IsCoreDocument || !pageInfo.UsesPhysicalFile )
                return;

            Dependencies.IDocumentDataAccess documentDataAccess = _context.Factory.GetDocumentDataAccess();
            IDiskgroupDataAccess diskgroupDataAccess = _context.Factory.GetDiskgroupDataAccess();

            // True when no other page record points at this file, so removing the whole file
            // cannot break another document.
            bool deleteWholePhysicalFile = documentDataAccess.IsDocumentPageFileUnique(
                pageInfo.DiskGroupNum,
                pageInfo.LogicalPlatterNum,
                pageInfo.FilePath );

            // Starts equal to the uniqueness result and may only be turned from true to false
            // below, never the other way.
            bool deleteEntirePhysicalFile = deleteWholePhysicalFile;

            // It is possible for two native documents of the same format to exist in the incomplete commit queue.
            // We need to make sure we aren't deleting a node which has not been committed yet.
            if( diskgroupDataAccess.IsBatchNotCommitted( pageInfo.BatchNum ) )
            {
                // If we are, we need to check if there are two entries attempting to get deleted to determine if we should delete whole the file.
                if( !deleteWholePhysicalFile )
                {
                    // A shared file in an uncommitted batch is left alone entirely, not even
                    // scrubbed, because the other entry may still need its bytes.
                    return;
                }

                // True only when this page covers the whole stored file, from offset zero to the
                // full file size.
                bool whichCommitHasFile = false;
                // We also need to verify that the whole file is what is getting deleted
                if( pageInfo.Offset == 0 )
                {
                    // Resolving the file can fail when it is missing. Without a size check the
                    // whole-file decision cannot be trusted, so the method gives up rather than
                    // guess.
                    try
                    {
                        PMUrl resolvedFile = _context.Factory.GetRetrieval().ResolvePMUrl( pageInfo );
                        whichCommitHasFile = pageInfo.Size == resolvedFile.GetFileSize();
                    }
                    catch( Exception ex )
                    {
                        // If the document was not found, we may not be able to validate the size,
                        // so the error is logged and nothing is deleted.
                        _context.Logger.SetData( pageInfo.FilePath,
                            pageInfo.DiskGroupNum, pageInfo.LogicalPlatterNum );
                        _context.Logger.LogError( ex );
                        return;
                    }
                }
                else
                {
                    // A page that starts past offset zero can never span the whole file.
                    whichCommitHasFile = false;
                }

                // Example: a page with offset 0 and size 4096 in a 8192-byte file leaves the file
                // in place and is scrubbed instead of deleted.
                if( deleteWholePhysicalFile && !whichCommitHasFile )
                {
                    // There are two entries in the queue, and it was determined that the second one is not the last, so should not get deleted.
                    deleteEntirePhysicalFile = false;
                }
            }

            DeletePageFromAllPlatters( pageInfo, deleteEntirePhysicalFile, bSecure );
        }

        /// <summary>
        /// Deletes the document from all platters that have been created.
        /// </summary>
        /// <param name="page">Page object containing information about the document to be deleted.</param>
        /// <param name="bEntireFile">'true' to delete the entire file; 'false' to scrub the document</param>
        /// <param name="bSecure">'true' to securely delete the file; otherwise 'false'</param>
        /// <exception cref="VolumeException">Thrown when the disk group object or supported platters are null.</exception>
        public void DeletePageFromAllPlatters( DGPageInfo page, bool bEntireFile, bool bSecure )
        {
            // Checked again here because callers may reach this overload directly without the
            // first overload's filter.
            if( !page.UsesPhysicalFile )
                return;

            Diskgroup diskgroup = _context.Factory.GetDiskgroupDataAccess().GetDiskgroup( page.DiskGroupNum );
            PhysicalPlatterList platterList = _context.Factory.GetPhysicalPlatterDataAccess().GetPlattersForDiskgroup(
                page.DiskGroupNum, page.LogicalPlatterNum );
            // A missing disk group or an empty platter list is logged as a critical database error
            // and thrown, so no platter is changed.
            if( diskgroup == null || platterList == null || platterList.Count == 0 )
            {
                _context.Logger.LogDatabaseCriticalVolumeNotFound( new DGVolumeID( page.DiskGroupNum, page.LogicalPlatterNum ) );

                throw new VolumeException(
                    "Platters not found for " + page.DiskGroupNum + ":" + page.LogicalPlatterNum,
                    page.DiskGroupNum,
                    page.LogicalPlatterNum );
            }

            // Foreign disk groups skip deletion unless foreign deletion is enabled, with the
            // annotation display type as the only exception.
            if( diskgroup.IsForeign() )
            {
                if( !diskgroup.IsForeignDGDeletion() && AnnotationXmlDisplayType != page.DisplayTypeID )
                    return;
            }

            // Every created, not-deleted copy of the logical platter is processed; one copy's
            // failure does not stop the others and no result is collected.
            foreach( PhysicalPlatter platter in platterList )
            {
                // Check to see if the platter has been physically created.
                if( platter.PlatterCreated && !platter.PlatterDeleted )
                {
                    // Delete the document from the platter.
                    DeleteDGFileFromPlatter( page, diskgroup, platter, bEntireFile, bSecure );
                }
            }
        }

        /// <summary>
        /// Deletes the document from a specific platter
        /// </summary>
        /// <param name="fileInfo">The document being deleted</param>
        /// <param name="platter">The platter the document resides on</param>
        /// <param name="bEntireFile">'true' to delete the entire file; 'false' to scrub the document</param>
        /// <param name="bSecure">'true' to securely delete the file; otherwise 'false'</param>
        private bool DeleteDGFileFromPlatter( DGFileInfo fileInfo, Diskgroup diskgroup, PhysicalPlatter platter,
                                              bool bEntireFile, bool bSecure )
        {
            // Mount the platter
            bool platterMounted;
            // The final argument is passed as false; platterMounted reports whether the platter
            // could be reached, and a null result means the file was not resolved.
            ResolvedDGFileInfo resolvedFile = _context.Factory.GetMounting().MountFileOnSpecificPlatter( fileInfo, platter.ID, out platterMounted, false );

            return DeleteDGFileFromPlatterInternal( fileInfo, resolvedFile, diskgroup, platter, platterMounted, bEntireFile, bSecure );
        }

        /// <summary>
        /// Explicitly calls delete without using the web service.
        /// This method is useful for core processes to delete document without the file being mounted
        /// </summary>
        /// <param name="dgFileInfo">File being deleted</param>
        /// <param name="platterAccess">Platter access implementation</param>
        /// <param name="bEntireFile">'true' to delete the entire file; 'false' to scrub the document</param>
        /// <param name="bSecure">'true' to securely delete the file; otherwise 'false'</param>
        /// <param name="processingIncompleteDelete"> 'true' if the delete is initiated from the IncompleteDeleteorder Processor </param>
        /// <returns>
        /// Returns <see cref="bool" />:
        /// 'true' if the file for the platter was deleted; 'false' if the file was not deleted
        /// if the file was not deleted then it may have been added to the IncompleteDelete queue
        /// </returns>
        public bool DeleteDGFileFromPlatterNoMount( DGFileInfo dgFileInfo, IMountedPlatterAccess platterAccess, bool bEntireFile, bool bSecure, bool processingIncompleteDelete = false )
        {
            // The caller has already mounted the platter, so the path is built directly from its
            // access object rather than through mounting.
            AccessPath accessPath = platterAccess.FormatPath( _context, dgFileInfo );
            ResolvedDGFileInfo resolvedFile = new ResolvedDGFileInfo( dgFileInfo, accessPath, platterAccess.Platter.ID );
            const bool platterMounted = true;

            return DeleteDGFileFromPlatterInternal( dgFileInfo, resolvedFile, platterAccess.DiskGroup, platterAccess.Platter, platterMounted, bEntireFile, bSecure, processingIncompleteDelete );
        }

        private bool DeleteDGFileFromPlatterInternal( DGFileInfo fileInfo, ResolvedDGFileInfo resolvedFile,
                                              Diskgroup diskgroup, PhysicalPlatter platter, bool platterMounted, bool bEntireFile, bool bSecure, bool processingIncompleteDelete = false )
        {
            // The incomplete commit entry is dropped before the physical delete so a pending
            // commit cannot bring the file back. A retry run skips this because the first attempt
            // already did it.
            if( bEntireFile && !processingIncompleteDelete )
                _context.Factory.GetIncompleteCommitDataAccess().DeleteIncompleteCommitEntry( platter, fileInfo.FilePath, fileInfo.DocumentID );

            if( resolvedFile != null )
            {
                if( bEntireFile )
                {
                    // A false result is returned to the caller; it does not throw.
                    bool deleted = _context.Factory.GetAccessProvider().GetPlatterAccess( platter.GetDGPlatterID() ).DeleteDocFile( _context, resolvedFile, bSecure );

                    // Retry runs never re-queue themselves, which keeps a failing delete from
                    // adding itself to the queue over and over.
                    if( !deleted && ShouldUseIncompleteDeleteQueue( platter ) && !processingIncompleteDelete )
                    {
                        // Queue wasn't previously checked in this flow
                        _context.Factory.GetIncompleteDeleteDataAccess().AddToIncompleteDeleteQueue(
                            platter,
                            fileInfo,
                            bSecure,
                            bEntireFile,
                            bSecure );
                    }

                    // Whole-file path ends here; the scrub and log steps below apply only to
                    // partial deletes.
                    return deleted;
                }

                // Delete the document from the platter
                bool scrubbed = true;

                // A non-secure partial delete leaves the bytes in place and counts as success,
                // since the other pages still reference the file.
                if( bSecure )
                    scrubbed = _context.Factory.GetFileAccessImpl().ScrubFile( _context, resolvedFile.UniquePath, fileInfo.Offset, fileInfo.Size );

                if( !scrubbed && !processingIncompleteDelete )
                {
                    _context.Factory.GetIncompleteDeleteDataAccess().AddToIncompleteDeleteQueue(
                        platter,
                        fileInfo,
                        bSecure,
                        bEntireFile,
                        bSecure );
                }

                // Log a message telling the file could not be deleted because it is being referenced by another document
                _context.Logger.SetData( resolvedFile.UniquePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );
                // Logged on every partial delete, including successful scrubs.
                _context.Logger.LogError( "The file was not deleted because other pages are referencing it" );

                return scrubbed;
            }

            // Reached only when the file could not be resolved; the result is always false.
            if( !processingIncompleteDelete )
            {
                // We have to delete the auxiliary records even though the platter isn't there
                if( platterMounted )
                {
                    // The platter is reachable, so auxiliary records are removed now even though
                    // the file itself was not found.
                    _context.Factory.GetAccessProvider().GetPlatterAccess( platter.GetDGPlatterID() ).DeleteAuxRecords( _context, fileInfo );
                }
                else if( ShouldUseIncompleteDeleteQueue( platter ) )
                {
                    // If the platter is not mounted, such as this,
                    // We need to add this delete to the incomplete delete queue since we can not remove the DB entry until later
                    // Queue wasn't previously checked in this flow
                    _context.Factory.GetIncompleteDeleteDataAccess().AddToIncompleteDeleteQueue(
                        platter,
                        fileInfo,
                        bSecure,
                        bEntireFile,
                        bSecure );
                }
            }

            return false;
        }

        /// <summary>
        /// Queue use needs a platter that a later retry can reach: either the listed storage
        /// system, or a rewritable platter with a last-used drive recorded.
        /// </summary>
        private static bool ShouldUseIncompleteDeleteQueue( PhysicalPlatter platter )
        {
            // The cast is needed because StorageSystem is compared against a long constant.
            return (long)platter.StorageSystem == CommonCloudStorageSystem
                || ( !platter.IsWorm
                  && StringUtils.IsNotNullOrEmpty( platter.LastUsedDrive ) ); // must be mountable
        }

    }
}
