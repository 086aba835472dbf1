using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Scanning.Data
{
    /// <summary>
    /// Reads and writes status steps of capture processes and their queue links.
    /// </summary>
    public interface IStatusStepDataAccess
    {
        IEnumerable<BatchDocumentStep> GetStepsByScanProcessID(long scanProcessID);

        /// <summary>
        /// Returns Batch Document Steps with their associated Scan Process ID from certain Scan Processes, this holds the open processes
        /// that the user alot within their profile
        /// </summary>
        IEnumerable<BatchDocumentStep> GetAllStepsInActiveProcess(long scanQueueID);

        /// <summary>
        /// Returns Batch Document Steps with their associated Scan Process ID from certain Scan Processes, this holds the open processes
        /// that the user alot within their profile
        /// </summary>
        IEnumerable<BatchDocumentStep> GetAllowedStepsInActiveProcessByUser(long scanQueueID, long userID);

        /// <summary>
        /// Gets all the status steps with the passed in scan process
        /// </summary>
        IEnumerable<BatchDocumentStep> GetAllowedStepsInProcessByID(long processID, long userID);

        /// <summary>
        /// This will return a status step by ssid only
        /// </summary>
        BatchDocumentStep GetBatchDocumentStep(long statusStepID);

        /// <summary>
        /// Finds the first step for a scan process and status.
        /// </summary>
        BatchDocumentStep GetFirstBatchDocumentStep(long scanProcessID, long statusID);

        /// <summary>
        /// This wil return a status step by ssid only but only if the user has link security
        /// </summary>
        BatchDocumentStep GetBatchDocumentStepByUser(long statusStepID, long userID);

        /// <summary>
        /// Returns the scan queue that owns the given status step.
        /// </summary>
        ScanQueue GetScanQueueByStatusStepID(long statusStepID);

        IList<BatchDocumentStep> GetStepsByAction(BatchDocumentAction action);

        IList<BatchDocumentStep> GetStatusStepsByAction(BatchDocumentAction action);

        BatchDocumentStepSettings GetSettings(long blobID);

        /// <summary>
        /// Gets the ScanProcessIDs that do not have users assigned to them 
        /// </summary>
        IEnumerable<long> GetReconciledProcesses(long[] scanProcessIDs);

        /// <summary>
        /// Results are keyed by scan queue ID; the flags choose whether doc set counts and sub
        /// status steps are loaded.
        /// </summary>
        Dictionary<long, List<BatchDocumentStep>> GetAllowedDocStepsInAllProcessesByUser(
            List<long> scanQueueIDs, 
            bool getDocSetCounts,
            bool getSubStatusSteps);

        /// <summary>
        /// Saves the step to the statusqueue table
        /// </summary>
        /// <param name="step">Status step to save</param>
        /// <returns>the new ssid</returns>
        /// <remarks>
        /// ---Procedures AND Query---
        /// Insert a new status queue row
        /// Get the new ssid
        /// </remarks>
        long SaveStatusQueue(BatchDocumentStep step);
        
        /// <param name="linkType">1 means a view, no other statuses use this function yet</param>
        void SaveStatusQueueSecurityByScanQueue(long sqID, long statusQueueID, long linkType);

        /// <summary>
        /// Stores the default X and Y position of a step within a scan process.
        /// </summary>
        void InsertDefaultPosition(long statusStepID, long scanProcessID, long xPosition, long yPosition);

        /// <summary>
        /// Deletes steps no longer linked to any process.
        /// </summary>
        void RemoveOrphanedSteps();

        /// <summary>
        /// Returns the scan queues holding import steps the current user can reach.
        /// </summary>
        List<long> GetScanQueueIDsContainingImportStepsByUser();

    }
}
