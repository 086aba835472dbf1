using System;
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Tracks per-document failure state across a worker's processing of one queued document.
    /// </summary>
    internal interface IF3FailureHandler
    {
        /// <summary>
        /// Should be called when a worker thread picks up a document for processing.
        /// </summary>
        void BeginFailureTracking(DocumentTrackingInfo documentTrackingInfo, long failurePriority);

        /// <summary>
        /// Should be called when a worker thread marks a document as completed or request stop but before archiving it.
        /// </summary>
        void EndFailureTracking(DocumentTrackingInfo documentTrackingInfo);

        /// <summary>
        /// Should be called when a worker thread would fail to add its processed results to the document processing queue.
        /// </summary>
        void UpdateStoredResultsFailureStatus(DocumentTrackingInfo documentTrackingInfo);

        /// <summary>
        /// Records the given exception against the document being tracked.
        /// </summary>
        void DoFailureTracking(DocumentTrackingInfo documentTrackingInfo, Exception ex);
    }
}
