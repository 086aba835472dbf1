/*
 * Represents a batch row in the parsedqueue table that belongs to a batch processor, exposed
 * through IBatch, the batch-process interface and lock members. Instances come from FromID or
 * CreateBatch, both using the data access from BatchProcessDataAccessRegistry. CreateBatch fills a
 * new unsaved object, and Save later inserts or updates it according to the row's IsNew and
 * IsDirty flags. Documents runs a document query for this batch with keyword and document-query
 * security checks overridden. Lock checks go through LockManager, with the batch number as the
 * lock key.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using FenteLor;
using System;

namespace Meldanix.Core.Batch
{
    public class BatchProcess : CoreDataObjectContainerSessionBased<parsedqueue>, IBatch, Meldanix.Batch.IBatchProcess
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        [Obsolete("Do not use.", true)]
        public BatchProcess()
        {
        }

        /// <summary>
        /// CreateBatch uses this constructor, so a new batch carries the Session that Save,
        /// Documents, IsLocked and GetDocumentCounts read.
        /// </summary>
        internal BatchProcess(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Returns a BatchProcess object for the Batch specified by ID
        /// </summary>
        public static BatchProcess FromID(Session session, long batchID)
        {
            // The data access is created on each call from the registry's current factory for this
            // session.
            var dataAccess = BatchProcessDataAccessRegistry.Instance.GetService().Create(session);
            return dataAccess.GetBatchByID(batchID);
        }

        /// <summary>
        /// Creates a new, unsaved batch for the given batch processor
        /// </summary>
        public static BatchProcess CreateBatch(Session session, BatchProcessor processor)
        {
            var dataAccess = BatchProcessDataAccessRegistry.Instance.GetService().Create(session);
            BatchProcess batch = new BatchProcess(session);
            batch.Status = BatchStatus.None;
            // Allocating the number now means Save later sees a nonzero batchnum and does not
            // generate another one.
            batch.ID = dataAccess.GenerateBatchNumber();
            batch.Name = processor.Name;
            batch.BatchProcessorID = processor.ID;
            // Name, processor ID and process type are copied from the processor, linking the batch
            // back to its parsefiledesc row.
            batch.ProcessorType = processor.BatchProcessType;
            // Start and end dates both come from the data source clock, not the local clock, and
            // are read in two separate calls.
            batch.StartDate = DataSource.GetDataSourceTime(session.DataSourceName);
            batch.EndDate = DataSource.GetDataSourceTime(session.DataSourceName);
            // The batch is owned by the session's current user.
            batch.UserID = session.User.ID;
            return batch;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the processing method for the batch
        /// </summary>
        public BatchProcessType ProcessorType
        {
            // parsingmethod is a long column; the setter converts with Convert.ToInt64 and the
            // getter casts the number back to the enum.
            get { return (BatchProcessType)dataObject.parsingmethod; }
            set { dataObject.parsingmethod = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets or sets the batch processor that this batch is associated with
        /// </summary>
        public long BatchProcessorID
        {
            // Stored in parsefilenum; within this class only CreateBatch sets it, from the
            // processor's ID.
            get { return dataObject.parsefilenum; }
            private set { dataObject.parsefilenum = value; }
        }

        /// <summary>
        /// The itemnum in the <see cref="Meldanix.Common.Core.Item"/> table that represents 
        /// the Verification attribute in the Verification Queue folder, for this parse file
        /// </summary>
        internal long VerifyItemID
        {
            get { return dataObject.verifyitemnum; }
        }

        public virtual DocumentResults Documents
        {
            get
            {
                // Both overrides are disposed when the using blocks end, so the security checks
                // are bypassed only until Execute returns.
                using (Session.Security.OverrideKeywordSecurityChecks())
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    DocumentQuery documentQuery = new DocumentQuery(Session);
                    documentQuery.AddBatch(ID);
                    // The two status flags are combined so both active and unidentified documents
                    // are returned, ordered by document ID.
                    documentQuery.DocumentStatus = DocumentQuery.DocumentStatusOption.Active | DocumentQuery.DocumentStatusOption.Unidentified;
                    documentQuery.AddSortAttribute(DisplayItemAttribute.DocumentId);
                    documentQuery.ConsumeQuery = false;
                    return documentQuery.Execute();
                }
            }
        }
        #endregion

        #region IBatchProcess Members

        public bool Abort()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddDocumentByID(long docID, DocumentStatus newStatus, bool checkLock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddDocument(Document doc, DocumentStatus newStatus, bool checkLock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddDocumentByID(long docID, DocumentStatus newStatus)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddDocument(Document doc, DocumentStatus newStatus)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddDocuments(DocumentList docs, DocumentStatus newStatus, bool checkLock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AutoName()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public long BatchUpdateDocumentStatus(DocumentStatus newDocumentStatus)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool CheckInDisconnected()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool CheckOutDisconnected()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Close()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Close(bool transitionBatch, bool initialCreate)
        {
            throw new Exception("The method or operation is not implemented.");
        }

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

        public void GenerateIDAndLockBatch()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsLocked(LockType type, out LockableItem currentLock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds a lockable item from this batch and asks LockManager; the current lock it finds
        /// is discarded and only the bool is returned.
        /// </summary>
        public bool IsLocked()
        {
            LockableItem lockableItem = new LockableItem(Session, this);
            LockManager lockManager = new LockManager(Session);
            LockableItem currentLock;
            return lockManager.IsLocked(lockableItem, out currentLock);
        }

        public void Lock(LockType lockType, bool reacquireLock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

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
        /// Does nothing when the row is neither new nor dirty. A new row gets a batch number only
        /// if batchnum is still 0, then is inserted; an existing dirty row is updated.
        /// </summary>
        public void Save()
        {
            var dataAccess = BatchProcessDataAccessRegistry.Instance.GetService().Create(Session);
            if (dataObject.IsDirty || dataObject.IsNew)
            {
                if (dataObject.IsNew)
                {
                    // A batch from CreateBatch already has a number, so this branch runs only for
                    // new rows whose batchnum is still 0.
                    if (dataObject.batchnum == 0)
                    {
                        dataObject.batchnum = dataAccess.GenerateBatchNumber();
                    }
                    // New rows are inserted with the disk group and platter numbers, and their tmp
                    // counterparts, all set to 0.
                    long groupNumAndPatternNum = 0;
                    dataObject.diskgroupnum = groupNumAndPatternNum;
                    dataObject.logicalplatternum = 0;
                    dataObject.tmpdiskgroupnum = groupNumAndPatternNum;
                    dataObject.tmplogicalplttrnum = 0;
                    dataAccess.Insert(this);
                }
                else if (dataObject.IsDirty)
                {
                    dataAccess.Update(this);
                }
            }
        }

        public BatchStatus Status
        {
            get
            {
                // Status is a long column; the setter converts with Convert.ToInt64 and the getter
                // casts it back.
                return (BatchStatus)(dataObject.status);
            }
            set
            {
                dataObject.status = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Reads and writes the stored numberdocuments value; GetDocumentCounts queries counts
        /// separately and does not update it.
        /// </summary>
        public long TotalDocuments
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

        public long UnindexedDocuments
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void Unlock(LockType lockType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void UpdateUnindexedCount()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region IBatch Members


        /// <summary>
        /// Both ID and LockKeyID read batchnum, so the lock key always equals the batch ID.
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

        /// <summary>
        /// Stored in parsefilename; CreateBatch fills it with the processor's name.
        /// </summary>
        public string Name
        {
            get
            {
                return dataObject.parsefilename;
            }
            set
            {
                dataObject.parsefilename = value;
            }
        }


        public long UserID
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
        #endregion

        #region ILockable Members

        /// <summary>
        /// Gets the batch number used as the lock key
        /// </summary>
        public long LockKeyID
        {
            get { return dataObject.batchnum; }
        }

        /// <summary>
        /// Gets the lock type for Batch Process
        /// </summary>
        public LockType LockType
        {
            get { return LockType.BatchProcess; }
        }

        public DateTime LockTime
        {
            get { return DateTime.Now; }
        }

        #endregion

        /// <summary>
        /// An auto-property held on the object itself, not a column of the wrapped row.
        /// </summary>
        public bool DocumentSeparationCompleted { get; set; }

        /// <summary>
        /// Makes two separate queries through BatchScanDataAccess for this batch ID, one for the
        /// total and one for the unindexed count.
        /// </summary>
        public void GetDocumentCounts(out long TotalDocumentCount, out long UnindexedDocumentCount)
        {
            BatchScanDataAccess dataAccess = new BatchScanDataAccess(Session);
            TotalDocumentCount = dataAccess.GetTotalDocumentCountForBatch(ID);
            UnindexedDocumentCount = dataAccess.GetUnindexedDocumentCountForBatch(ID);
        }

        /// <summary>
        /// Only assigns Status; nothing is written until Save is called.
        /// </summary>
        public void SetStatus(BatchStatus status)
        {
            Status = status;
        }
    }
}
