using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Abstract type for a BatchResults object.
    /// </summary>
    public interface IBatchResults : IDisposable, ICoreSessionState, ISessionState
    {
        /// <summary>
        /// Gets the batch currently being processed.
        /// </summary>
        IBatch CurrentBatch { get; }

        /// <summary>
        /// Attempts to move to the next batch in the index.
        /// </summary>
        /// <returns>
        /// True if it was possible to advance to the next batch in the index, 
        /// or False if there are no more batches and the method couldn't advance.
        /// </returns>
        bool MoveNext();

        /// <summary>
        /// Gets the type of batch this batch is, such as ColorScanBatch, BlackWhiteScanBatch,
        /// ColorExportBatch, or ElectronicDocumentBatch.
        /// </summary>
        Meldanix.Common.Core.BatchType BatchType { get; }

        /// <summary>
        /// Gets or sets whether the results should reject batches that are part of
        /// document separation flows.
        /// </summary>
        bool Secure { get; set; }

    }
}
