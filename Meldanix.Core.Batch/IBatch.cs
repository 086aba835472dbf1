using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Abstract type for a Batch object.
    /// </summary>
    public interface IBatch : IDataState, ICoreSessionState, ISessionState, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, ILockable
    {  
        /// <summary>
        /// Gets the collection containing the documents in this batch.
        /// </summary>
        DocumentResults Documents { get; }

        /// <summary>
        /// Gets or sets the date/time that scanning ended on this batch.
        /// </summary>
        System.DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the date/time that scanning started on this batch.
        /// </summary>
        System.DateTime StartDate { get; set; }

        /// <summary>
        /// Gets the current status of the batch.
        /// </summary>
        Meldanix.Common.Core.BatchStatus Status { get; }

        /// <summary>
        /// Gets or sets the total number of unqueued documents contained in the batch.
        /// </summary>
        long TotalDocuments { get; set; }

        /// <summary>
        /// Gets or sets the total number of documents from this batch that need to be queued.
        /// </summary>
        long UnindexedDocuments { get; set; }

        /// <summary>
        /// Gets or sets the ID of the user that's performing the scanning.
        /// </summary>
        long UserID { get; set; }

        /// <summary>
        /// this is still required for document separation's proprietary 
        /// method of program execution, as well as other custom code out there.
        /// </summary>
        bool DocumentSeparationCompleted { get; set; }
        
        /// <summary>
        /// Aborts the entire batch process. All documents that were in the batch are
        /// removed, the batch object itself is deleted from the database, and the batch's unique ID is freed
        /// for future use.
        /// </summary>
        /// <returns>
        /// True if the batch was deleted, otherwise False. If false, it is because the batch
        /// was locked by another session.
        /// </returns>
        bool Abort();

        /// <summary>
        /// Adds a document to the batch using the unique ID.
        /// </summary>
        /// <param name="docID">
        /// Unique ID of the document.
        /// </param>
        /// <param name="checkLock">
        /// Should the document be checked for a lock?
        /// </param>
        void AddDocumentByID(
            long docID,
            Meldanix.DocumentStatus newStatus,
            bool checkLock);

        /// <summary>
        /// Adds a document to the batch using the unique ID.
        /// </summary>
        /// <param name="doc">
        /// The Document to add.
        /// </param>
        /// <param name="checkLock">
        /// Should the document be checked for a lock?
        /// </param>
        void AddDocument(Document doc,
            Meldanix.DocumentStatus newStatus,
            bool checkLock);
    

        /// <summary>
        /// Adds a document to the batch using the unique ID.
        /// </summary>
        /// <param name="docID">
        /// Unique ID of the document.
        /// </param>
        void AddDocumentByID(long docID,
            Meldanix.DocumentStatus newStatus);

        /// <summary>
        /// Adds a document to the batch using the unique ID.
        /// </summary>
        /// <param name="doc">
        /// The Document to add.
        /// </param>
        void AddDocument(Document doc,
            Meldanix.DocumentStatus newStatus);

        /// <summary>
        /// Adds a collection of documents to a batch.
        /// </summary>
        /// <param name="docs">
        /// The DocumentList to add to the batch.
        /// </param>
        /// <param name="checkLock">
        /// Should the documents be checked for locks?
        /// </param>
        void AddDocuments(DocumentList docs, 
            Meldanix.DocumentStatus newStatus,
            bool checkLock);

        /// <summary>
        /// Automatically sets the name of the batch.
        /// </summary>
        /// <remarks>
        /// Detects the batch type and name setting profile and sets the batch name accordingly.
        /// </remarks>
        void AutoName();

        /// <summary>
        /// Performs a batch update on the statuses of all documents in this batch.
        /// </summary>
        /// <param name="newDocumentStatus">The DocumentStatus to update the docs to</param>
        /// <returns>The number of docs that were updated</returns>
        long BatchUpdateDocumentStatus(Meldanix.DocumentStatus newDocumentStatus);
        
        /// <summary>
        /// Returns the number of total and unindexed documents in this batch from the database
        /// </summary>
        /// <param name="TotalDocumentCount">Total number of documents within this batch</param>
        /// <param name="UnindexedDocumentCount">Total number of unindexed documents within this batch</param>
        void GetDocumentCounts(out long TotalDocumentCount, out long UnindexedDocumentCount);

        /// <summary>
        /// Checks the batch back in without updating OnBase.
        /// </summary>
        /// <returns>
        /// True if the batch check in was successful, otherwise False.
        /// </returns>
        bool CheckInDisconnected();

        /// <summary>
        /// Checks the batch out for disconnected processing.
        /// </summary>
        /// <returns>True if successful. Otherwise False.</returns>
        bool CheckOutDisconnected();

        /// <summary>
        /// Completes a batch without routing it and removes any locks associated with it.
        /// </summary>
        void Close();
        
        /// <summary>
        /// Completes a batch closing process and removes any locks associated with it.
        /// </summary>
        /// <param name="transitionBatch">If true, batch will transition after being closed</param>
        /// <param name="initialCreate">If true, this batch is being closed from the inital creating, i.e., a non-reScanned batch</param>
        void Close(bool transitionBatch, bool initialCreate);

        /// <summary>
        /// Generates a new ID for a batch that doesn't have one, and locks the batch.
        /// </summary>
        void GenerateIDAndLockBatch();
        
        /// <summary>
        /// Checks whether a type of lock is on the batch and returns its status.
        /// </summary>
        /// <param name="type">The type of lock to check.</param>
        /// <param name="currentLock">The a LockableItem reference containing the current lock on 
        /// this item, if one exists.</param>
        bool IsLocked(Meldanix.Common.Core.LockType type, out LockableItem currentLock);

        /// <summary>
        /// Locks the batch.
        /// </summary>
        /// <param name="lockType">
        /// Specifies the type of lock to place on this batch.
        /// </param>
        /// <param name="reacquireLock">
        /// true to attempt reacquisition of the lock if it is lost. Clients should
        /// catch <see cref="LockNotFoundException"/> to be notified when the lock is
        /// lost.
        /// </param>
        /// <exception cref="LockNotFoundException">
        /// When <paramref name="reacquireLock"/> is <c>false</c>, thrown when the lock is lost.
        /// </exception>
        void Lock(Meldanix.Common.Core.LockType lockType, bool reacquireLock = false);

        /// <summary>
        /// Saves the changes to the batch.
        /// </summary>
        void Save();

        /// <summary>
        /// Removes a lock.
        /// </summary>
        /// <param name="lockType">
        /// Specifies the type of lock that will be removed.
        /// </param>
        /// <exception cref="LockAcquisitionException">
        /// If the lock couldn't be removed.
        /// </exception>
        void Unlock(Meldanix.Common.Core.LockType lockType);

        /// <summary>
        /// Count the number of documents in the batch which have a status of <see cref="DocumentStatus.Unindexed"/>,
        /// <see cref="DocumentStatus.ReIndex"/>, or <see cref="DocumentStatus.QAReIndex"/>
        /// </summary>
        void UpdateUnindexedCount();

        /// <summary>
        /// Sets the batch status, DOES NOT update storage 
        /// </summary>
        void SetStatus(Meldanix.Common.Core.BatchStatus status);
    }
}
