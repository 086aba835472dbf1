using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.Routing.Processors.ProcessorTasks;

namespace Meldanix.Core.Routing.Processors.ExportForBrainware
{
    /// <summary>
    /// A <see cref="IProcessorTask"/> implementation which creates BWPage Process Tracking entries for a set of pages.
    /// </summary>
    public class ExportForBrainwareTrackPagesTask : IProcessorTask
    {
        private long _documentId;

        private IReadOnlyCollection<long> _pageIds;

        private IBWPageProcessTrackingDataAccess _trackingDA;

        /// <summary>
        /// Creates a new instance of <see cref="ExportForBrainwareTrackPagesTask"/>.
        /// </summary>
        /// <param name="documentId">The ID of the document that owns the pages.</param>
        /// <param name="pageIds">The IDs of the pages that will be tracked in Core.</param>
        /// <param name="trackingDA">Used to create tracking entries in Core.</param>
        public ExportForBrainwareTrackPagesTask(
            long documentId,
            IReadOnlyCollection<long> pageIds,
            IBWPageProcessTrackingDataAccess trackingDA)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyArgumentNotNull(pageIds);
            // At least one page is required, so a document with no pages never gets tracking
            // entries.
            Guard.VerifyArgumentGreaterThanZero(pageIds.Count(), nameof(pageIds));
            Guard.VerifyArgumentNotNull(trackingDA);

            _documentId = documentId;
            _pageIds = pageIds;
            _trackingDA = trackingDA;
        }

        /// <summary>
        /// Attempts to execute the processor logic.
        /// </summary>
        /// <returns>True when the logic was successful. False when the logic failed.</returns>
        public bool Execute()
        {
            _trackingDA.CreateProcessTrackingEntries(_documentId, _pageIds);
            return true;
        }

        /// <summary>
        /// Performs any actions necessary to roll back the logic performed in the <see cref="Execute()"/> method.
        /// </summary>
        public void Rollback()
        {
            // Rollback deletes every tracking entry for the document, not only the ones this
            // Execute created.
            _trackingDA.DeleteProcessTrackingEntriesByDocumentId(_documentId);
        }
    }
}
