/*
 * Wraps one committed scan batch row and exposes its columns as properties. It adds locking,
 * auto-naming, moving documents in, deleting documents and purging. Locks go through LockManager,
 * keyed by the batch number, and the add, delete and purge paths check the lock holder before they
 * change documents. Documents runs a fresh DocumentQuery for the batch on each read. abort walks
 * that query to purge or detach each document, writes an audit entry, then deletes the batch's
 * rows through BatchScanDataAccess. Save only updates rows that already exist and are dirty, so a
 * batch that was aborted or never stored is not written.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Batch.Audit;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Most properties read and write fields of dataObject, the ARCHIVEDCOMMITQ row given to the
    /// base constructor; several IBatch members throw NotSupportedException for every call.
    /// </summary>
    public class CommittedBatchScan : CoreDataObjectContainerSessionBased<FenteLor.archivedcommitq>, IAutoNameable, IBatch, ILockable
    {
        /// <summary>
        /// Document type group counted by BatchOnlyContainsSystemDocuments; a batch whose documents
        /// are all in this group is purged by PurgeIfEmpty as if it were empty.
        /// </summary>
        private const long SystemDocumentTypeGroupID = 1;

        /// <summary>
        /// Kept only on this object, not in dataObject; it is set by the three-argument constructor
        /// or the LockedByUsername setter and is part of the GetHashCode input.
        /// </summary>
        protected string lockedByUsername;
        /// <summary>
        /// Cache behind the ScanQueue property; it stays null until the property is first read or
        /// set.
        /// </summary>
        protected ScanQueue _scanQueue;

        public CommittedBatchScan()
        {
        }

        /// <summary>
        /// Create a scan batch from the given batch data object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="dataObject">The ARCHIVEDCOMMITQ database object for the batch.</param>
        internal CommittedBatchScan( Session session, FenteLor.archivedcommitq dataObject ) : base( dataObject )
        {
            this.Session = session;
        }

        /// <summary>
        /// Create a scan batch from the given batch data object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="dataObject">The ARCHIVEDCOMMITQ database object for the batch.</param>
        /// <param name="username">The user who moved the batch to a hold queue.</param>
        internal CommittedBatchScan( Session session, FenteLor.archivedcommitq dataObject, string username )
            : base( dataObject )
        {
            this.Session = session;       
            // Goes through the property rather than the field, so the container is marked dirty
            // straight away.
            this.LockedByUsername = username;
        }

        #region ILockable

        #region ILockable properties
        #region Proper
        /// <summary>
        /// The lock identity is the batch number, so it only means something once batchnum is set;
        /// GenerateIDAndLockBatch assigns the number before it locks.
        /// </summary>
        public long LockKeyID
        {
            get
            {
                return dataObject.batchnum;
            }
        }

        public LockType LockType
        {
            get
            {
                return LockType.Write;
            }
        }

        public DateTime LockTime
        {
            // This is particularly useless since the fields don't exist in the database.
            get
            {
                return DateTime.Now;
            }
        }
        #endregion Proper
        #region Proxied

        /// <summary>
        /// Returns Committed for every instance, whatever the stored row holds; PurgeIfEmpty and
        /// abort compare this value.
        /// </summary>
        public BatchStatus Status
        {
            get
            {
                return BatchStatus.Committed;
            }
        }

        /// <summary>
        /// Maps onto the numberdocuments column.
        /// </summary>
        public Int64 UnindexedDocuments
        {
            get
            {
                return dataObject.numberdocuments;
            }
            set
            {
                dataObject.numberdocuments = value;
            }
        }

        public Int64 UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }
        #endregion Proxied
        #endregion ILockable properties

        #endregion ILockable

        /// <summary>
        /// Both accessors throw NotSupportedException.
        /// </summary>
        public bool DocumentSeparationCompleted
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Builds and runs a new query on every read, so each caller gets its own result set and
        /// disposes it, as the methods below do with using. Keyword and document query security
        /// checks are overridden while the query is built and executed, and the results are limited
        /// to this batch ID and the statuses listed below.
        /// </summary>
        public virtual DocumentResults Documents
        {
            get
            {
                using( Session.Security.OverrideKeywordSecurityChecks() )
                {
                    using( Session.Security.OverrideDocumentQuerySecurityChecks() )
                    {
                        DocumentQuery bq = new DocumentQuery( this.Session );

                        bq.AddBatch( this.ID );
                        // Bit flags ORed together: active documents plus each unidentified,
                        // needs-attention, manager-attention and rescan variant.
                        bq.DocumentStatus = DocumentQuery.DocumentStatusOption.Active | DocumentQuery.DocumentStatusOption.Unidentified | DocumentQuery.DocumentStatusOption.NeedsAttention | DocumentQuery.DocumentStatusOption.NeedsAttentionUnidentified | DocumentQuery.DocumentStatusOption.NeedsManagerAttention | DocumentQuery.DocumentStatusOption.NeedsManagerAttentionUnidentified | DocumentQuery.DocumentStatusOption.NeedsRescan | DocumentQuery.DocumentStatusOption.NeedsRescanUnidentified;
                        BatchSequenceCustomDocumentQueryElement batchSequenceCustomQE = new BatchSequenceCustomDocumentQueryElement();
                        bq.AddQueryElement( batchSequenceCustomQE );
                        bq.ConsumeQuery = false;

                        return bq.Execute();
                    }

                }
            }
        }
        
        #region IAutoNameable Members    

        /// <summary>
        /// Expands the scan queue's pattern through GetAutoNameSymbolMember; a null result leaves
        /// the current Name unchanged.
        /// </summary>
        public void AutoName()
        {
            // It's important to generate the auto name with the same method
            // as Enterprise so that batches created via the web client and
            // by in-proc scanning have the same auto name.
            string autoname = Meldanix.Common.Core.AutoNameUtility.Generate( this, AutoNameUtility.RealTimeSymbolOption.Default, false, true, true );
            if (autoname != null)
            {
                Name = autoname;
            }
        }

        /// <summary>
        /// Returns the text for one matched token, or null for a token not listed. For example,
        /// with queue "Invoices" and batch ID 42, "N" gives "Invoices" (the localized name when
        /// options.Localize is set) and "#" gives "42". "N" and "W" give an empty string when there
        /// is no queue or no workstation.
        /// </summary>
        string IAutoNameable.GetAutoNameSymbolMember( AutoNameUtility.AutoNameSymbolExpansionOptions options )
        {
            switch( options.Match.Groups["token"].Value )
            {
                case "N": return ScanQueue == null ? string.Empty : options.Localize ? ScanQueue.NameLocalized : ScanQueue.Name;
                case "D": return DateTimeFormatUtility.ToString( System.Globalization.CultureInfo.CurrentCulture, StartDate, DateTimeFormat.ShortDate );
                case "U": return Session.User.Name;
                case "R": return Session.User.RealName;
                case "#": return ID.ToString();
                case "W": return Session.Workstation == null ? string.Empty : Session.Workstation.Name;
                case "#2": return string.Empty; // Batch must be saved to know the count
                case "E": return string.Empty;
                case "%": return "%"; // Pass the token through so that it can be evaluated during indexing
                default: return null;
            }
        }

        /// <summary>
        /// Reads the pattern from the batch's scan queue, so ScanQueue must resolve to a queue
        /// here.
        /// </summary>
        string IAutoNameable.AutoNameString
        {
            get
            {
                return ScanQueue.AutoNameString;
            }
        }        
        
        string IAutoNameable.AutoNameStringLocalized
        {
            get
            {
                return ScanQueue.AutoNameStringLocalized;
            }
        }

        /// <summary>
        /// Regex that finds tokens; its "token" group is the value GetAutoNameSymbolMember switches
        /// on.
        /// </summary>
        System.Text.RegularExpressions.Regex IAutoNameable.AutoNameRegex
        {
            get { return AutoNameUtility.RegEx.ScanQueueAutoName; }
        }        
        #endregion

        public DateTime EndDate
        {
            get
            {
                return dataObject.dateended;
            }
            set
            {
                dataObject.dateended = value;
            }
        }

        /// <summary>
        /// Generates the begin file with a new ID
        /// This is only called for a newly ungenerated batch
        /// If the generation is a success, the batch will also be locked for the given user
        /// </summary>        
        public void GenerateIDAndLockBatch()
        {
            BatchScanDataAccess batchDb = new BatchScanDataAccess( Session );

            // The number must be stored before locking because LockKeyID and ID read batchnum.
            // Lock uses the Throw option, so a conflicting lock raises BatchLockedException after
            // the number has already been assigned.
            dataObject.batchnum = batchDb.GenerateBatchNumber();

            // Lock the batch
            Lock( LockType.Write );
        }        

        /// <summary>
        /// Wraps this batch in a LockableItem of the requested type and asks LockManager;
        /// currentLock receives whatever lock LockManager reports.
        /// </summary>
        public bool IsLocked( LockType type, out LockableItem currentLock )
        {
            LockManager lm = new LockManager( Session );
            LockableItem lockItem = new LockableItem( Session, this );
            lockItem.LockType = type;
            return lm.IsLocked( lockItem, out currentLock );
        }

        /// <summary>
        /// Gets a list of locked batches for scanning. If no custom queues exist, this will always return
        /// an empty Dictionary, as no batch with a default queue can be considered locked.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="includeCustomQueues"></param>
        /// <returns></returns>
        public static Dictionary<long,string> GetLockedBatches( Session session, bool includeCustomQueues )
        {
            LockManager lm = new LockManager( session );
            return lm.GetLockedBatches( includeCustomQueues );
        }

        /// <summary>
        /// Gets a list of locked document sets.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static Dictionary<long, string> GetLockedDocSets( Session session )
        {
            LockManager lm = new LockManager( session );
            return lm.GetLockedDocSets();
        }

        /// <summary>
        /// Reports whether a write lock is held on this batch.
        /// </summary>
        public bool IsProcessing()
        {
            LockableItem currentLock = new LockableItem(Session, this);
            return IsLocked(LockType.Write, out currentLock);
        }        

        /// <summary>
        /// Try to lock this batch for the current session's user.
        /// </summary>
        /// <param name="lockType">The lock type.</param>
        /// <param name="batchLockStatus">The resulting lock status of the batch.</param>
        /// <returns>
        /// True if successfully locked or a lock is obtained for the current session's user,
        /// false if locking failed due to a lock already be obtained by another user.
        /// </returns>
        public bool TryLock( LockType lockType, out BatchLockStatus batchLockStatus )
        {            
            // The Return option turns a lock held elsewhere into a false result rather than an
            // exception.
            FailureOptions failureOption = FailureOptions.Return;
            return tryLock(lockType, failureOption, out batchLockStatus);
        }

        private bool isValidLockType(LockType lockType)
        {
            // Only Write and Process are accepted by the lock and unlock helpers.
            if (lockType == LockType.Write || lockType == LockType.Process)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both failure paths pass the caller's option to ThrowOptionalApplicationException; false
        /// is returned only when that call does not throw.
        /// </summary>
        private bool tryUnlock(LockType type, FailureOptions options)
        {
            if (isValidLockType(type))
            {
                LockManager lm = new LockManager(Session);
                LockableItem lockItem = new LockableItem(Session, this);
                lockItem.LockType = type;
                if (lm.TryUnlock(lockItem))
                {
                    return true;
                }
                CommonCoreGuard.ThrowOptionalApplicationException("Could not unlock batch #(" + ID + ").", options);
                return false;
            }
            else
            {
                CommonCoreGuard.ThrowOptionalApplicationException("Could not unlock batch #(" + ID + ").", options);
                return false;
            }
        }

        /// <summary>
        /// reacquireLock is passed unchanged to LockManager.TryLock.
        /// </summary>
        private bool tryLock(LockType lockType, FailureOptions options, out BatchLockStatus batchLockStatus, bool reacquireLock = false)
        {
            if (isValidLockType(lockType))
            {
                LockManager lm = new LockManager(Session);
                LockableItem lockItem = new LockableItem(Session, this);
                lockItem.LockType = lockType;


                LockableItem currentLock = null;
                bool result = lm.TryLock(lockItem, reacquireLock, out currentLock);

                // Built before the result is checked, so a failed attempt still hands back the
                // lock LockManager found.
                batchLockStatus = new BatchLockStatus(this, currentLock);

                if (!result)
                {
                    if (options == FailureOptions.Throw)
                    {
                        throw new BatchLockedException(this, lockType);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Thrown for any other lock type whatever the options, so even TryLock throws
                // here.
                throw new System.InvalidOperationException("Invalid lock type: '" + lockType.ToString() + "'");
            }
        }

        /// <summary>
        /// Feeds the "D" auto-name token and GetHashCode; RedateBatch overwrites it.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return dataObject.datestarted;
            }
            set
            {
                dataObject.datestarted = value;
            }
        }

        /// <summary>
        /// Aborts the batch
        /// </summary>
        /// <returns>TRUE if the user has permission to abort the batch.</returns>
        public bool Abort()
        {           
            // Without the ScanningAbortBatch privilege nothing is changed and false is returned.
            bool result = User.AccessPermissions(this.Session, ClientPrivilege.ScanningAbortBatch);
            // If we have the ability to abort
            if( result )
            {
                // Completely delete the batch including all the pages and batch audit entries
                abort( true );                                
            }
            return result;
        }        

        /// <summary>
        /// Of the add methods, only AddDocumentByID with a checkLock argument is supported; the
        /// others throw NotSupportedException.
        /// </summary>
        public void AddDocuments( DocumentList docs, Meldanix.DocumentStatus newStatus, bool checkLock )
        {
            throw new NotSupportedException();
        }

        public void AddDocument( Document doc, Meldanix.DocumentStatus newStatus )
        {
            throw new NotSupportedException();
        }

        public void AddDocumentByID( long docID, Meldanix.DocumentStatus newStatus )
        {
            throw new NotSupportedException();
        }

        public void AddDocument( Document doc, Meldanix.DocumentStatus newStatus, bool checkLock )
        {
            throw new NotSupportedException();
        }

        public void AddDocumentByID( long docID, Meldanix.DocumentStatus newStatus, bool checkLock )
        {
            // Loads the document and hands it to addDocument, which enforces the Active status and
            // the lock rules.
            Document doc = Document.FromID( Session, docID );
            addDocument( doc, newStatus, checkLock );
        }

        public long BatchUpdateDocumentStatus( Meldanix.DocumentStatus newStatus )
        {
            throw new NotSupportedException();
        }        

        public bool CheckInDisconnected()
        {
            throw new System.NotSupportedException();
        }

        public bool CheckOutDisconnected()
        {
            throw new System.NotSupportedException();
        }

        public void Close()
        {
            throw new System.NotSupportedException();
        }

        public void Close( bool unused1, bool unused2 )
        {
            throw new System.NotSupportedException();
        }

        void IBatch.SetStatus( Meldanix.Common.Core.BatchStatus status )
        {
            throw new System.NotSupportedException();
        }        

        /// <summary>
        /// The setter sets the container's IsDirty; the value itself lives in lockedByUsername, not
        /// in dataObject.
        /// </summary>
        public string LockedByUsername
        {
            get
            {
                return this.lockedByUsername;
            }
            set
            {
                this.lockedByUsername = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Resolved lazily. The queue list for the session's data source is searched first,
        /// ScanQueue.FromID is the fallback, and the result is cached in _scanQueue. A null result
        /// is not cached, so the lookup runs again on the next read.
        /// </summary>
        public ScanQueue ScanQueue
        {
            get
            {
                if ( null == _scanQueue )
                {
                    if (null == (_scanQueue = ScanQueue.GetScanQueues(Session.DataSourceName).Find(dataObject.queuenum)))
                    {
                        _scanQueue = ScanQueue.FromID(Session.DataSourceName, dataObject.queuenum);
                    }
                }

                return _scanQueue;
            }
            set
            {
                // Captured before the row changes so that the move audit entry can record the
                // previous queue.
                long oldQueueNum = dataObject.queuenum;

                if( null == value )
                {
                    // Null clears the queue to number 0 and an empty name.
                    dataObject.queuenum = 0;
                    dataObject.queuename = string.Empty;
                }
                else
                {
                    dataObject.queuenum = value.ID;
                    dataObject.queuename = value.Name;
                }

                _scanQueue = value;
                // Audited only for a batch that already has a number and only when the queue
                // number really changed. Moving batch 42 from queue 3 to queue 5 logs MoveBatch
                // with old queue 3, while assigning queue 3 again logs nothing.
                if(ID>0 && oldQueueNum != dataObject.queuenum)
                {
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.MoveBatch, null, oldQueueNum, null, 0);
                }
            }
        }

        /// <summary>
        /// Same column as LockKeyID; only code inside the assembly can set it.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.batchnum;
            }
            internal set
            {
                dataObject.batchnum = value;
            }
        }

        public string Name
        {
            get
            {
                return dataObject.batchname;
            }
            set
            {
                dataObject.batchname = value;
            }
        }

        public Int64 TotalDocuments
        {
            get
            {
                return dataObject.totaldocuments;
            }
            set
            {
                dataObject.totaldocuments = value;
            }        
        }

        /// <summary>
        /// Exposes the whole archiveflags column as an enum. ArchiveLinkInProgress reads and writes
        /// one bit of the same column, so each setter changes the other's value.
        /// </summary>
        public ArchiveFlags BatchIndexStatus
        {
            get
            {
                return ( Common.Core.ArchiveFlags )dataObject.archiveflags;
            }
            set
            {
                dataObject.archiveflags = Convert.ToInt64( value );
            }
        }

        /// <summary>
        /// Gets or sets the batch archive link in progress flag. This is the same as setting
        /// BatchIndexStatus using the ARCHIVELINKINPROGRESS flag.
        /// </summary>
        public bool ArchiveLinkInProgress
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet( dataObject.archiveflags, ArchiveFlags.ArchiveLinkInProgress );
            }
            set
            {
                dataObject.archiveflags = Meldanix.Common.FlagUtility.SetFlag( dataObject.archiveflags, ArchiveFlags.ArchiveLinkInProgress, value );
            }
        }

        /// <summary>
        /// Fingerprint of the batch plus the caller's values. The fields are joined with "|" into
        /// one string, encoded as UTF-8, hashed with SHA-256 and folded to a long. For example, a
        /// batch named "B1" with ID 42, no queue and doubleClickIndex false gives a string that
        /// starts "B1|42|||", then the two epoch values, then "False|". A change to any of these
        /// fields gives a different string.
        /// </summary>
        public static long GetHashCode(CommittedBatchScan cbs, bool doubleClickIndex, Int64? totalDocuments, long scanProcessID)
        {
            string s = cbs.Name + "|";
            s += cbs.ID.ToString() + "|";
            s += (cbs.ScanQueue != null ? cbs.ScanQueue.Name : string.Empty) + "|";
            s += (cbs.ScanQueue != null ? cbs.ScanQueue.ID.ToString() : string.Empty) + "|";
            s += Public.Utility.DateTimeToEpoch(cbs.StartDate) + "|";
            s += Public.Utility.DateTimeToEpoch(cbs.EndDate) + "|";
            // A bool concatenates as "True" or "False".
            s += doubleClickIndex + "|";
            s += (totalDocuments.HasValue ? totalDocuments.Value.ToString() : string.Empty) + "|";
            // A null username, like a null totalDocuments above, adds an empty segment before its
            // "|".
            s += cbs.LockedByUsername + "|";
            s += scanProcessID.ToString() + "|";
            byte[] data = System.Text.Encoding.UTF8.GetBytes(s);
            // SHA is .NET version agnostic. .NET 2.0 adds SHA512. Either way, can only get HashSize/8 bytes
            // per hash request.
            var algo = new SHA256Cng();
            var hash = algo.ComputeHash(data);

            // Each slice from Slice(8) is turned into a long from its first eight bytes with
            // BitConverter, and the values are XORed together; Aggregate without a seed needs at
            // least one slice.
            return hash
                .Slice(8)
                .Select(slice => System.BitConverter.ToInt64(slice.ToArray(), 0))
                .Aggregate((sum, index) => sum ^ index);
        }

        /// <summary>
        /// Gets the committed batch with the given ID.
        /// </summary>
        /// <param name="session">The open session.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <returns>The batch with the given ID or null if none was found.</returns>
        public static CommittedBatchScan FromID( Session session, long batchID )
        {
            CommittedBatchScan batch;
            BatchScanDataAccess batchDataAccess = new BatchScanDataAccess( session );

            batch = batchDataAccess.GetCommittedBatchByID( batchID );
            
            // Skipped when batch query security is overridden. Otherwise the batch's queue must
            // appear in the session's GetScanQueues list, or null is returned; a batch whose queue
            // is null passes.
            if( null != batch && !session.Security.IsBatchQuerySecurityOverridden() )
            {
                ScanQueue queue = batch.ScanQueue;
                //A user only has the abitility to view the batch if they have permission to view the scan queue it's in.
                if (null != queue && null == ScanQueue.GetScanQueues(session).Find(queue.ID))
                {
                    batch = null;
                }
            }

            return batch;
        }


        /// <summary>
        /// Save the current batch to the database.
        /// </summary>
        public void Save()
        {
            BatchScanDataAccess bsDb = new BatchScanDataAccess( Session );

            // Nothing to do for a stored row that has not changed. A new row is never inserted
            // here, which also makes Save do nothing once abort has set IsNew.
            if( !dataObject.IsDirty && !dataObject.IsNew )
            {
                return;
            }

            // Only an existing batch is updated
            if( dataObject.IsNew )
            {
                return;
            }
            else if( dataObject.IsDirty )
            {
                bsDb.Update( this );                
                // Cleared after the update so that a repeated Save does not write again.
                dataObject.IsDirty = false;
            }
        }

        #region implemented abstract members of Meldanix.Core.Batch.IBatch

        /// <summary>
        /// Looks up the scan process number stored for this batch ID; abort uses it to test whether
        /// the capture process has a Feedback action.
        /// </summary>
        public long GetScanProcessID()
        {
            BatchScanDataAccess bsDb = new BatchScanDataAccess( Session );
            return bsDb.GetScanProcessXSQNumByBatchID(this.ID);
        }

        #endregion

        public void RedateBatch( DateTime date )
        {
            // The batch date changes first. Each document returned by Documents is then redated,
            // auto-named and saved, and the batch row is saved last.
            StartDate = date;
            using( DocumentResults documents = this.Documents )
            {
                while( documents.MoveNext() )
                {
                    redateDocument(documents.Current, date);
                }
            }
            Save();
        }

        private static void redateDocument( Document doc, DateTime date )
        {
            doc.DocumentDate = date;
            doc.AutoName();
            doc.Save();
        }
        
        private void addDocument(
            Document doc,
            Meldanix.DocumentStatus newStatus,
            Boolean checkLock )
        {
            // A committed batch accepts only Active documents; any other status throws before
            // anything changes.
            if( newStatus != DocumentStatus.Active )
            {
                throw new InvalidOperationException( "Only active documents may be added to a committed batch." );
            }

            Boolean batchProcessing = false;
            LockableItem currentLock = null;

            if( checkLock )
            {
                // Short-circuit: if a write lock is found, its details stay in currentLock;
                // otherwise the process-lock check fills it.
                batchProcessing = IsLocked( LockType.Write, out currentLock ) || 
                                  IsLocked( LockType.Process, out currentLock );
            }
            
            // Proceeds when the batch is unlocked, or when both the user ID and the session ID of
            // the lock match this session. A lock taken by the same user in another session is
            // refused with BatchLockedException.
            if( !batchProcessing ||
                ( batchProcessing && currentLock.UserID == Session.User.ID && currentLock.SessionID == this.Session.SessionID ) )
            {
                // Captured before BatchID is overwritten so that the old batch can be updated and
                // named in the event.
                Int64 origBatchID = doc.BatchID;

                doc.BatchID = this.ID;
                doc.Status = newStatus;
                doc.AutoName();
                doc.Save();

                // Find out if the old batch is also committed. The first check is for a 
                // performance improvement. In most cases you are going to be moving
                // only committed documents from one batch to another.
                if( origBatchID != 0 )
                {
                    BatchScanDataAccess bdb = new BatchScanDataAccess( Session );
                    // Tried as a working batch first and as a committed batch second.
                    IBatch batch = bdb.GetBatchByID( origBatchID ) ?? (IBatch)bdb.GetCommittedBatchByID(origBatchID);

                    // Only a BatchScan has its unindexed count refreshed; this class's
                    // UpdateUnindexedCount throws NotSupportedException.
                    if (batch != null && batch is BatchScan)
                    {
                        batch.UpdateUnindexedCount();
                    }

                    // The ChangedBatch event is raised only for documents that belonged to a batch
                    // before; a document with BatchID 0 is moved without an event.
                    EventManager.OnDocumentEvent( Session, doc,
                        EventManager.DocumentEventType.UpdateDocument,
                        EventManager.DocumentEventFlags.ChangedBatch,
                        new EventManager.DocumentEventProperties { PreviousBatchID = origBatchID } );
                }
            }
            else
            {
                throw new BatchLockedException( this );
            }
        }

        /// <summary>
        /// The Throw option means a conflicting lock raises BatchLockedException; no status is
        /// returned to the caller.
        /// </summary>
        public void Lock( LockType lockType, bool reacquireLock = false )
        {
            FailureOptions failureOption = FailureOptions.Throw;
            BatchLockStatus batchLockStatus;
            tryLock(lockType, failureOption, out batchLockStatus, reacquireLock);                
        }

        /// <summary>
        /// Uses the Throw option on both failure paths of tryUnlock.
        /// </summary>
        public void Unlock( LockType lockType )
        {
            FailureOptions failureOption = FailureOptions.Throw;
            tryUnlock(lockType, failureOption);
        }

        public bool TryUnlock(LockType lockType)
        {
            FailureOptions failureOption = FailureOptions.Return;
            return tryUnlock(lockType, failureOption);            
        }

        public void DeleteBatchDocument( long docID, bool checkBatchLock = true )
        {
            LockableItem lockItem = null;
            // Only the write lock is checked, and only when checkBatchLock is true; the same
            // user-and-session rule as in addDocument decides whether to go on.
            bool batchProcessing = checkBatchLock && IsLocked( LockType.Write, out lockItem );
            if( !batchProcessing ||
                ( batchProcessing && lockItem.UserID == Session.User.ID && lockItem.SessionID == this.Session.SessionID ) )
            {
                // Linear scan of the batch's documents. The first match is deleted with the
                // caller's DocumentDelete permission passed in, and an ID that is not in the batch
                // deletes nothing.
                using( DocumentResults docs = this.Documents )
                {
                    while( docs.MoveNext() )
                    {
                        if( docs.Current.ID == docID )
                        {
                            bool haveDeletePerm = User.AccessPermissions( Session, ClientPrivilege.DocumentDelete );
                            docs.Current.Delete( haveDeletePerm );
                            break;
                        }
                    }
                }
                // Runs whether or not a document matched, so the stored total follows the
                // database.
                UpdateTotalDocumentCount();                
            }
            else
            {
                throw new Meldanix.Types.MeldanixException(
                    string.Format( "Document cannot be deleted, it is locked by another user" ),
                    MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Document_CannotDoActionLockedByOtherUsers ) );
            } 
        }
         

        public bool PurgeIfEmpty( bool isDiscardingPages = false )
        {
            bool isEmpty = false;
            LockableItem lockItem = null;
            // Proceeds when there is no write lock, or when the lock's status is Write and the
            // batch status is not R5Backup.
            if(!IsLocked( LockType.Write, out lockItem ) || (lockItem.LockStatus == LockStatus.Write && this.Status != BatchStatus.R5Backup))                
            {
                UpdateTotalDocumentCount();
                // The count is refreshed first so that both tests see the current total. For
                // example, three documents all in group 1 give 3 system documents, equal to
                // TotalDocuments, so the batch is aborted.
                if( TotalDocuments == 0 || BatchOnlyContainsSystemDocuments() )
                {
                    // false means the documents are detached (BatchID 0), not purged;
                    // isDiscardingPages chooses the CancelBatch audit entry over DeleteBatch.
                    abort( false, isDiscardingPages );
                    isEmpty = true;
                }
            }
            return isEmpty;
        }

        public void PurgeBatch( bool deleteAutoFolders )
        {
            LockableItem currentLock = null;
            // A process lock must already be held. This method does not take one, but it releases
            // the process lock at the end.
            if( !IsLocked( LockType.Process, out currentLock ) )
            {
                throw new InvalidOperationException(
                    string.Format( "Batch # {0} cannot be purged since it is not locked", this.ID ) );
            }

            FolderManager folderManager = FolderManager.GetFolderManager( this.Session );

            System.Collections.Generic.List<Folder> lockedFoldersToUnlock;
            // Tries to lock the folders for the batch's documents. On failure, the returned list
            // is unlocked before throwing.
            if( !folderManager.LockFoldersByBatch( ID, out lockedFoldersToUnlock ) )
            {
                folderManager.UnlockFolders( lockedFoldersToUnlock );
                throw new System.InvalidOperationException(
                    string.Format( "Batch # {0} cannot be purged since some of the documents in this batch are in folders that are locked", this.ID ) );
            }

            abort( true );

            // Delete Automatic Folders
            if( deleteAutoFolders )
            {
                folderManager.PurgeBatchAutoFolders( ID );
            }

            // Suspect keyword data is removed only for queues flagged IntelligentCaptureAPQueue.
            if( ScanQueue.IntelligentCaptureAPQueue == true )
            {
                DataCaptureDataAccess clsfcnDb = new DataCaptureDataAccess( Session );

                clsfcnDb.RemoveSuspectKeywordDataForBatchID( ID );
            }

            // The folders and the process lock are released only after all the delete steps have
            // run.
            folderManager.UnlockFolders( lockedFoldersToUnlock );
            Unlock( LockType.Process );
        }        

        /// <summary>
        /// Gets the document counts of the batch.
        /// </summary>
        /// <param name="TotalDocumentCount">OUTPUT - The total number of documents in the batch.</param>
        /// <param name="UnindexedDocumentCount">OUTPUT - The total number of unindexed documents in the batch.</param>
        public void GetDocumentCounts(out long TotalDocumentCount, out long UnindexedDocumentCount)
        {
            BatchScanDataAccess bsdb = new BatchScanDataAccess( Session );

            TotalDocumentCount = bsdb.GetTotalDocumentCountForBatch( this.ID );
            UnindexedDocumentCount = bsdb.GetUnindexedDocumentCountForBatch( this.ID );
        }
        
        public void UpdateTotalDocumentCount()
        {
            BatchScanDataAccess bsdb = new BatchScanDataAccess( Session );

            // The batch row is saved only when the database count differs from the stored
            // TotalDocuments.
            long newCount = bsdb.GetTotalDocumentCountForBatch( this.ID );
            if( newCount != this.TotalDocuments )
            {
                TotalDocuments = newCount;
                Save();
            }
        }        
 
        public void UpdateUnindexedCount()
        {
            throw new System.NotSupportedException();
        }
        
        public bool BatchOnlyContainsSystemDocuments()
        {
            // True only when at least one document is in the system group and that count equals
            // TotalDocuments; an empty batch gives false. TotalDocuments is the stored value, so
            // callers refresh it first, as PurgeIfEmpty does.
            bool result = false;

            using( DocumentResults docs = Documents )
            {
                long numSystemDocs = 0;

                foreach (Document doc in docs)
                {
                    if( doc.DocumentTypeGroupID == SystemDocumentTypeGroupID )
                    {
                        numSystemDocs++;
                    }
                }

                if( numSystemDocs > 0 && TotalDocuments == numSystemDocs )
                {
                    result = true;
                }
            }

            return result;
        }        

        /// <summary>
        /// This assumes that doc is locked, and that the batch is locked.
        /// </summary>
        /// <param name="storageProvider"></param>
        /// <param name="document"></param>
        /// <param name="deleteDocuments"></param>
        private static void abortDocument( StorageProvider storageProvider, Document document, bool deleteDocuments )
        {
            // Purging removes PDF, image, revision and redaction content through the storage
            // provider; otherwise the document stays and only loses its batch.
            if( deleteDocuments )
            {
                Meldanix.PurgeFlags flags = Meldanix.PurgeFlags.PDF |
                                          Meldanix.PurgeFlags.Images |
                                          Meldanix.PurgeFlags.Revisions
                                          | Meldanix.PurgeFlags.Redactions;
                storageProvider.PurgeDocument( document, flags );
            }
            else
            {
                // Remove document from committed status.                
                document.BatchID = 0;
                document.Save();                
            }
        }
        

        /// <summary>
        /// Removes all the documents in the batch and the batch itself from the database.
        /// </summary>
        /// <param name="deleteDocuments">True to delete batch documents (unscanned document scenario),</param>
        private void abort( bool deleteDocuments, bool isDiscardingPages = false )
        {
            // Refreshed first because the Feedback branch below tests TotalDocuments > 0.
            UpdateTotalDocumentCount();

            ClassifierDataAccess clfcnDb = new ClassifierDataAccess( Session );
            BatchScanDataAccess bsDb;

            using( DocumentResults documents = this.Documents )
            {
                StorageProvider storageProvider = new StorageProvider( this.Session );
            
                // The folder and document security overrides stay in force while each document is
                // purged or detached.
                using( Session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.OverrideFolderSecurity ) )
                {
                    using( Session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.OverrideDocumentSecurity ) )
                    {
                        // Classifier cleanup runs only for a custom scan process whose capture
                        // process contains a Feedback action, and only when the batch has
                        // documents.
                        if (ScanQueue.CustomScanProcess && TotalDocuments > 0 && BatchDataUtilities.DoesCaptureProcessContainAction(this.Session, GetScanProcessID(), BatchDocumentAction.Feedback))
                        {
                            try
                            {
                                List<long> docIDs = null;
                                // A second Documents query collects the IDs and leaves the outer
                                // result set for the abort loop; docIDs stays null when the query
                                // returns nothing.
                                foreach (Document doc in this.Documents)
                                {
                                    if (null == docIDs)
                                    {
                                        docIDs = new List<long>();
                                    }
                                    docIDs.Add(doc.ID);
                                }
                                if (null != docIDs)
                                {
                                    clfcnDb.DeleteSuspectDocumentByDocIDs(docIDs);
                                    clfcnDb.DeleteCrawlerDocs(docIDs);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures are logged and swallowed so that the documents and the
                                // batch are still removed.
                                Meldanix.Logging.DiagnosticsLogger.WriteError(ex);
                            }
                        }

                        foreach (Document doc in documents)
                        {
                            abortDocument(storageProvider, doc, deleteDocuments);
                        }
                    }
                }
            }

            // isDiscardingPages only chooses the audit action: CancelBatch when true, DeleteBatch
            // otherwise.
            if( isDiscardingPages )
            {
                ScanningLogAuditEntry.LogBatchAction( this, ScanningLogAuditEntry.Actions.CancelBatch );
            }
            else
            {
                ScanningLogAuditEntry.LogBatchAction( this, ScanningLogAuditEntry.Actions.DeleteBatch );

            }

            // Remove from the Committed* DB tables
            bsDb = new BatchScanDataAccess( Session );
            // If the batch is in verification, return batch notifier synchronization flags to what they were
            // prior to the start of verification document checkout. This will cause replicated clients to sync up to
            // the latest batch status and clean up out-of-date instances
            if (this.Status == BatchStatus.BatchDataVerification
                || this.Status == BatchStatus.BatchIndexVerification
                || this.Status == BatchStatus.BatchDocumentReview)
            {
                bsDb.RemoveBatchEISRecords(this.ID);
            }

            // Classification feedback and verification state are cleared only for a custom scan
            // process.
            if( ScanQueue.CustomScanProcess )
            {
                clfcnDb.DeleteClassificationFeedbackByBatchID( ID );
                clfcnDb.DeleteClassificationVerificationStateByBatchID( ID );
            }

            // The batch row is deleted first, then the batch's entries in the sequence, QA review
            // and document set tables.
            bsDb.DeleteCommittedBatch( ID );
            bsDb.RemoveBatchDocumentsFromSequenceTable( ID );
            bsDb.RemoveBatchEntriesFromQAReview( ID );
            bsDb.RemoveBatchEntriesFromDocSetTable( ID );
            
            // Mark database row as no longer being in the database
            dataObject.IsNew = true;
        }        
    }
}
