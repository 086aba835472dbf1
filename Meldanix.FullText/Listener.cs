using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core.FullText.Utilities;
using Meldanix.Core;
using Meldanix.Core.Batch;
using static Meldanix.Core.EventManager;
using Meldanix.FullText.Models;
using FenteLor;
using System;
using System.Collections.Generic;

using DefaultCore = Meldanix.Core;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText
{
    /// <summary>
    /// This is the Document listener that is written for the server side document listener.
    /// </summary>
    public class Listener : IDocumentListener
    {
        /// <summary>
        /// Hooks into events as defined in the DocEventMgr.csn file in core/resourcefiles
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler( DocumentEvent );
        }

        /// <summary>
        /// DocumentEvent
        /// </summary>
        internal void DocumentEvent( Session session, Document document,
                                    DocumentEventType eventType, DocumentEventFlags flags,
                                    DocumentEventProperties props )
        {
            // Null when the document type has no active index; the unindex path below still runs
            // if FullTextObjIDSet is set, so every use of index past this point must allow for
            // null.
            Index index = getIndexByDocTypeID( session, document.DocumentTypeID );
            // Set only by the rendition-changed branch and read at its end; when true and no row
            // was touched, the rendition or renditions get added as new rows.
            bool addIfNotActive = false;
            // Chooses what is added when nothing was updated: true adds every rendition of every
            // revision, false adds only the one rendition the event is about.
            bool isFileNew = true;


            // If the document is not one we are indexing, and we are not unindexing, don't bother
            if( index == null && !flags.IsFlagSet( DocumentEventFlags.FullTextObjIDSet ) )
            {
                return;
            }

            Log.WriteDebug( "Full-Text Listener processing event. Event: {Event} Flags: {Flags}",
                            eventType, flags );

            // New Document
            if( eventType.IsAnyFlagSet( DocumentEventType.New ) ||
                flags.IsAnyFlagSet( DocumentEventFlags.FileAdded,
                                   DocumentEventFlags.VersionAdded ) )
            {
                // Resolved before the metadata-only check so the same rendition is added whichever
                // index option applies.
                DefaultCore.Rendition rendition = getRendition( session, document, props );

                // Metadata-only indexes never get a directory index request, so the rows are set
                // to Directory here or they would wait for one that never comes.
                if( index != null &&
                    index.IndexTypeOption.IsFlagSet( IndexedTypeOptions.MetadataOnly ) )
                {
                    // If just indexing metadata, mark as true since there is no
                    // request to do directory index for metadata only documents
                    update( session, Status.Directory, document.ID );
                }

                // Add to hscatalogdoc table
                addRendition( session, rendition, index );
            }
            // update
            else if( eventType.IsAnyFlagSet( DocumentEventType.ExtensionSetChanged,
                                            DocumentEventType.FileDataChanged ) )
            {
                // When the file is changed, we need to beat the indexes so that the file gets re-indexed.
                // When just the file name changes, there is no need to rebeat.
                update( session, Status.Directory, document.ID );
            }
            // update pdf annotation rendtion
            else if( eventType.IsFlagSet( DocumentEventType.RenditionDataChanged ) ||
                     eventType.IsFlagSet( DocumentEventType.FullTextOTFAnnoUpdate ) ||
                     eventType.IsFlagSet( DocumentEventType.FullTextOTFAnnoAdd ) ||
                     eventType.IsFlagSet( DocumentEventType.Undelete) )
            {
                // Zero after the branches means no existing job row matched, which is what allows
                // the add at the end of this block.
                long rowChanged = 0;

                // If the revision/rendition exists in the db for Full-Text indexing, beat it.
                if( flags.IsFlagSet( DocumentEventFlags.FullTextObjIDSet ) &&
                    ( flags.IsFlagSet( DocumentEventFlags.VersionChanged ) ||
                      flags.IsFlagSet( DocumentEventFlags.TextFileChanged ) ) )
                {
                    // All rows of the document are marked Updated first; a file change then
                    // reschedules only the new rendition's row below.
                    rowChanged = update( session, Status.Updated, document.ID );

                    if( flags.IsFlagSet( DocumentEventFlags.FileChanged ) )
                    {
                        // Get the new rendition, and beat it too.
                        DefaultCore.Rendition rendition = getRendition( session, document, props );
                        // Overwrites the document-wide count, so the add below depends only on
                        // whether this single rendition row existed.
                        rowChanged = update( session, Status.Scheduled,
                                             document.ID, rendition.RevisionID, rendition.ID );

                        // The file change names one rendition, so only that one is added when
                        // missing.
                        addIfNotActive = ( index != null );
                        // Guarantees the fallback adds just this rendition and not every rendition
                        // of the document.
                        isFileNew = false;
                    }
                    else if( flags.IsFlagSet( DocumentEventFlags.TextFileChanged ) )
                    {
                        // isFileNew stays true here, so a missing row causes every rendition of
                        // the document to be added.
                        addIfNotActive = ( index != null );
                    }
                }
                // As of 5.0, Item Edit can change the default rendition of a document from
                // the pdf rendition to the native file.
                else if( flags.IsFlagSet( DocumentEventFlags.DefaultRenditionChanged ) )
                {
                    // Get the new rendition, and add it.
                    DefaultCore.Rendition rendition = getRendition( session, document, props );
                    // No add follows if this matches nothing, because addIfNotActive stays false
                    // on this path.
                    rowChanged = update( session, Status.Scheduled,
                                         document.ID, rendition.RevisionID, rendition.ID );
                }
                // When the file is changed, we need to beat the indexes so that the file gets
                // re-indexed. When just the file name changes, there is no need to rebeat.
                else if( flags.IsFlagSet( DocumentEventFlags.VersionChanged ) ||
                         flags.IsFlagSet( DocumentEventFlags.TextFileChanged ) )
                {
                    // Changed marks the existing rows only; nothing is added when none match.
                    rowChanged = update( session, Status.Changed, document.ID );
                }
                // Only the keywords changed, don't beat anything.
                else if( flags.IsFlagSet( DocumentEventFlags.MetadataChanged ) ||
                         flags.IsFlagSet( DocumentEventFlags.RightsChanged ) )
                {
                    // Keyword and rights edits must never add rows, even though the document is
                    // indexed.
                    addIfNotActive = false;
                    Log.WriteTrace( "Keyword only update, skipping full-text update.",
                                    Array.Empty<object>() );
                }
                // Old, pdf annotation events
                else
                {
                    DefaultCore.Rendition rendition = getRendition( session, document, props );

                    if( rendition != null )
                    {
                        rowChanged = update( session, Status.Scheduled, document.ID, rendition.RevisionID, rendition.ID );

                        // Undelete runs only when a row exists to restore; with zero rows the add
                        // below creates one.
                        if( rowChanged > 0 && eventType.IsFlagSet( DocumentEventType.Undelete ) )
                        {
                            // To support undelete on renditions
                            undelete( session, document.ID, rendition.RevisionID, rendition.ID );
                        }

                        // This update doesn't support metadata only changed.
                        isFileNew = false;
                    }
                    else
                    {
                        // Without a rendition, every row of the document is rescheduled and, on
                        // undelete, restored.
                        rowChanged = update( session, Status.Scheduled, document.ID );

                        if( rowChanged > 0 && eventType.IsFlagSet( DocumentEventType.Undelete ) )
                        {
                            // To support undelete on document
                            undelete( session, document.ID );
                        }
                    }

                    // The fallback add happens only for an indexed type whose rows were all
                    // missing.
                    addIfNotActive = ( rowChanged == 0 && index != null );
                }

                if( rowChanged == 0 && addIfNotActive )
                {
                    if( isFileNew )
                    {
                        // Covers every revision, so a document with three revisions of two
                        // renditions each adds six rows.
                        DefaultCore.RenditionList renditions = getAllRenditions( session, document );
                        foreach( DefaultCore.Rendition rendition in renditions )
                        {
                            addRendition( session, rendition, index );
                        }
                    }
                    else
                    {
                        DefaultCore.Rendition rendition = getRendition( session, document, props );
                        addRendition( session, rendition, index );
                    }
                }
            }
        }

        #region Add to DB

        /// <summary>
        /// addRendition
        /// </summary>
        private void addRendition( Session session, DefaultCore.Rendition currentRendition,
                                  Index index )
        {
            // Don't index if the current rendition type is in the list of excluded
            // file types
            if( index != null &&
                !index.ExcludedFileTypeIDs.Contains( currentRendition.FileTypeID ) )
            {
                // An insert failure is taken to mean the row already exists, and the row is
                // rescheduled instead of being added.
                try
                {
                    // REQ - 11524
                    // Create a document just as a placeholder for the FullText Object.
                    long status = (long)Status.PlaceHolder | (long)Status.New;

                    // Batch ID 0 or below means no scan batch, so the queue lookup is skipped.
                    if( currentRendition.Document.BatchID > 0 )
                    {
                        if( isScanQueueUnCommitted( session, currentRendition.Document.BatchID ) )
                        {
                            status |= (long)Status.Uncommitted;
                        }
                    }

                    // filetypenum takes the rendition ID, which is the same number the
                    // blocked-type check in add reads as a file type.
                    hscatalogdocs catalogdoc = new hscatalogdocs
                    {
                        itemnum = currentRendition.Document.ID,
                        docrevnum = currentRendition.RevisionID,
                        filetypenum = currentRendition.ID,
                        status = status,
                        hscatalognum = index.ID,
                        lastupdate = DataSource.GetUTCDataSourceTime( session.DataSourceName ),
                    };

                    // Blocked file types are dropped silently inside add, with no warning and no
                    // update.
                    add( session, catalogdoc );
                }
                catch( Exception )
                {
                    // Any exception reaches this path, not only a duplicate key, yet it always
                    // ends in an update.
                    Log.WriteWarning(
                        string.Format("Duplicate ID {0},{1},{2} while trying to add row to hscatalogdocs table. Attempting to update instead.",
                        currentRendition.Document.ID,
                        currentRendition.RevisionID,
                        currentRendition.ID ));
                    update( session, Status.Scheduled, currentRendition.DocumentID,
                            currentRendition.RevisionID, currentRendition.ID );
                }
            }
        }

        /// <summary>
        /// Performs the database add
        /// </summary>
        private void add( Session session, hscatalogdocs catalogdoc)
        {
            // The rendition ID is cast to the file type enum; blocked types never reach the job
            // table.
            if( FullTextBlockedTypes.Contains( (Meldanix.FileTypes)catalogdoc.filetypenum ) )
            {
                // Do not insert any blocked file types into the table.
                return;
            }

            FullTextCoreDataAccess dataAccess = new FullTextCoreDataAccess(session.DataSourceName);
            dataAccess.Insert( catalogdoc );
        }
        #endregion Add to DB

        #region Update DB

        /// <summary>
        /// Returns rows restored; a revision and a rendition must both be given to target one row,
        /// otherwise every row of the document is restored.
        /// </summary>
        private long undelete( Session session, long documentID, long? revisionID = null,
                              long? renditionID = null )
        {
            long rowsUpdated;
            FullTextCoreDataAccess dataAccess = new FullTextCoreDataAccess( session.DataSourceName );

            if( revisionID.HasValue && renditionID.HasValue )
            {
                rowsUpdated = dataAccess.UndeleteRow( documentID, revisionID.Value,
                                                     renditionID.Value );
            }
            else
            {
                rowsUpdated = dataAccess.UndeleteRows( documentID );
            }

            return rowsUpdated;
        }

        /// <summary>
        /// Handles Full-Text Index Job table updates within the Full-Text Listener
        /// when an event occurs.
        /// </summary>
        /// <param name="session">Core session data.</param>
        /// <param name="status">Status that the job should be set to.</param>
        /// <param name="documentID">ID of the catalog document in the Full-Text Index Job tbale.</param>
        /// <param name="revisionID">Revision ID of the catalog document in the Full-Text Index Job tbale.</param>
        /// <param name="renditionID">Rendition ID of the catalog document in the Full-Text Index Job tbale.</param>
        /// <returns>Number of rows updated.</returns>
        private long update( Session session, Status status, long documentID, long? revisionID = null,
                            long? renditionID = null )
        {
            long rowsUpdated;            
            FullTextCoreDataAccess dataAccess = new FullTextCoreDataAccess( session.DataSourceName );

            // Both IDs must have values for a single-row update; one alone falls back to updating
            // every row of the document.
            if( revisionID.HasValue && renditionID.HasValue )
            {
                rowsUpdated = dataAccess.UpdateRow( documentID, revisionID.Value,
                                                   renditionID.Value, status );
            }
            else
            {
                rowsUpdated = dataAccess.UpdateRows( documentID, status );
            }

            return rowsUpdated;
        }
        #endregion Update DB

        #region Get objects

        /// <summary>
        /// getRendition
        /// </summary>
        private static DefaultCore.Rendition getRendition( Session session,
                                                          Document document,
                                                          DocumentEventProperties props )
        {
            // The default rendition of the latest revision is used unless the event properties
            // name a different rendition.
            long revNum = default(long);
            long fileTypeNum = default(long);
            // Privilege checks are lifted only while the default rendition is read, so this runs
            // whatever rights the session user has.
            using( session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege>{ DocumentPrivilege.RetrieveDefaultRendition,
                                             DocumentPrivilege.RetrieveDefaultRenditionLatestRevision }) )
            {
                // In order to get the default rendition, we need permission.
                revNum = document.DefaultRenditionOfLatestRevision.RevisionID;
                fileTypeNum = document.DefaultRenditionOfLatestRevision.ID;
            }
        
            long? revNumFromProps = null;
            long? fileTypeNumFromProps = null;
            if( props != null )
            {
                // The events that send along the 'file added props' will
                // overwrite the above revNum and fileTypeNum with the correct
                // values of the newly added rendition
                revNumFromProps = ( props.RenditionItemDocRevNum == null )
                                  ? props.RevisionItemDocRevNum
                                  : props.RenditionItemDocRevNum;
                revNum = ( revNumFromProps == null ) ? revNum : revNumFromProps.Value;

                // Follows the same precedence as the revision: rendition first, then revision,
                // then the default.
                fileTypeNumFromProps = ( props.RenditionItemFileTypeNum == null )
                                       ? props.RevisionItemFileTypeNum
                                       : props.RenditionItemFileTypeNum;
                fileTypeNum = ( fileTypeNumFromProps == null )
                              ? fileTypeNum
                              : fileTypeNumFromProps.Value;
            }
        
            DefaultCore.Rendition rendition;
            // Lifting RetrieveDefaultRendition is what allows a non-default rendition to be read
            // here.
            using( session.Security.OverrideDocumentTypePrivilegeChecks(
                DocumentPrivilege.RetrieveDefaultRendition ) )
            {
                // In order to get another rendition besides the default rendition,
                // we need permission.
                rendition = document.Revisions[revNum].Renditions[fileTypeNum];
            }

            return rendition;
        }

        /// <summary>
        /// getAllRenditions
        /// </summary>
        private static DefaultCore.RenditionList getAllRenditions( Session session,
                                                                  Document document)
        {
            // Stays empty if the document has no revisions, and then nothing is added.
            DefaultCore.RenditionList renditions = new DefaultCore.RenditionList();

            using( session.Security.OverrideDocumentTypePrivilegeChecks(
                DocumentPrivilege.RetrieveDefaultRendition ) )
            {
                foreach( DefaultCore.Revision revision in document.Revisions )
                {
                    renditions.AddRange( revision.Renditions );
                }
            }

            return renditions;
        }

        /// <summary>
        /// getIndexByDocTypeID
        /// [OT110482]
        /// The results of this method may be null. This method will return null
        /// when the index does not exist, which will occur when the document type
        /// ID does not match up with a kernel document type.
        /// </summary>
        private static Index getIndexByDocTypeID( Session session, long docTypeID )
        {
            FullTextCoreDataAccess da = new FullTextCoreDataAccess(session.DataSourceName);

            // Both lookups are cached per data source; the grouped dictionary is built once from
            // the cached index list.
            IndexList allIndexes = CoreUtility.GetDatasourceCollection(
                                        session.DataSourceName,
                                        dsn => da.GetAllIndexes(),
                                        CacheKey.IndexByID );

            Dictionary<long, IndexList> indexesByDocTypeId =
                CoreUtility.GetDatasourceCollection(
                                        session.DataSourceName,
                                        dsn => allIndexes.GroupBy( idx => idx.DocumentTypeID )
                                                         .ToDictionary( grp => grp.Key,
                                                                        grp => new IndexList( grp.ToList() ) ),
                                        CacheKey.IndexByDocType );

            IndexList indexes = null;
            // An unknown document type leaves indexes null and so yields a null index.
            indexesByDocTypeId?.TryGetValue( docTypeID, out indexes );

            // Only the first active index is returned; a type with only inactive indexes is
            // treated as not indexed.
            return indexes?.Find( i => i.IsActive );
        }

        private bool isScanQueueUnCommitted( Session session, long batchID )
        {
            bool isUnCommitted = false;

            // A batch that cannot be found counts as uncommitted as well.
            CommittedBatchScan committedBatchScan = CommittedBatchScan.FromID( session, batchID );

            if( committedBatchScan == null ||
                ( ( (long)committedBatchScan.Status & (long)BatchManagementStatus.CommitCompleted ) > 0 ) )
            {
                isUnCommitted = true;
            }

            return isUnCommitted;
        }
        #endregion Get objects
    }
}
