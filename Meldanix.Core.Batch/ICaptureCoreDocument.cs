namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Minimal document view used by capture. Status and the rescan marks are in-memory changes
    /// until Save is called. MarkDocumentForRescan uses scanQueueID only when needsRescan is true.
    /// </summary>
    public interface ICaptureCoreDocument
    {
        /// <summary>
        /// Indicates the document ID of the document
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Indicates the current status of the document
        /// </summary>
        Meldanix.DocumentStatus Status { get; set; }
        
        /// <summary>
        /// Mark the document for rescan or not
        /// When needsRescan is true, its scanQueueID will be set to the input value
        /// </summary>
        /// <param name="scanQueueID">Document Scan Queue ID</param>
        /// <param name="needsRescan">Rescan or not</param>
        /// <param name="canUndo">Is the rescan a Sweep Skip or real rescan</param>
        void MarkDocumentForRescan(long scanQueueID, bool needsRescan, bool canUndo = false);

        /// <summary>
        /// Mark all of the pages of the document for rescan or not
        /// </summary>
        /// <param name="needsRescan">Rescan or not</param>
        void UpdatePageRescanMarks(bool needsRescan);

        /// <summary>
        /// Saves the changes to the document.
        /// </summary>
        void Save();
    }
}
