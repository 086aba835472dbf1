using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Core.Batch;

namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// The arguments for the script that executes upon clicking of the custom processing button on the Scan Queue screen.
    /// </summary>
    public class ScanQueueCustomProcessingArguments : UnityScriptArguments, IUnityScriptArguments<ScanQueueCustomProcessingArguments>
    {
        /// <summary>
        /// Possible results to be returned by the script. These are removed from the scan queue affected documents collection.
        /// </summary>
        public enum DocumentResults
        {
            /// <summary>
            /// The Unknown state turns into the <see cref="Continue"/> state for processing.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Clear form field values for the document from the OnBase Clipboard
            /// </summary>
            Continue = 1,
            /// <summary>
            /// Clear form field values and remove the document from the OnBase Clipboard
            /// </summary>
            Cancel = 2,
            DoNotChange = 3,
            Invalid = 4,
            Rescan = 5,
        }

        /// <summary>
        /// The <see cref="Meldanix.Core.Batch.ScanQueue"/> associated with the controls on the Scan Queue screen.
        /// </summary>
        public ScanQueue ScanQueue { get; private set; }

        /// <summary>
        /// The Scan Queue selected scan batch identifier associated with the controls on the Scan Queue screen.
        /// </summary>
        public long ScanBatchID { get; private set; }

        /// <summary>
        /// The collection of document identifiers associated with the Scan Queue selected scan batch.
        /// </summary>
        public IList<long> DocumentIDs { get; private set; }

        /// <summary>
        /// The dictionary to be populated with Document Ids and their processing results.
        /// </summary>
        public IDictionary<long, DocumentResults> Results { get; set; }

        /// <summary>
        /// Constructor for arguments given to the custom processing script for a Scan Queue event.
        /// </summary>
        /// <param name="scanQueue">The <see cref="Meldanix.Core.Batch.ScanQueue"/> associated with the controls on the Scan Queue screen.</param>
        /// <param name="scanBatchID">The Scan Queue selected scan batch identifier.</param>
        /// <param name="documentIDs">The collection of document identifiers associated with the Scan Queue selected scan batch.</param>
        public ScanQueueCustomProcessingArguments( ScanQueue scanQueue, long scanBatchID, IList<long> documentIDs )
        {
            // Stored by reference; the script sees the caller's document id collection itself, not
            // a copy.
            ScanQueue = scanQueue;
            ScanBatchID = scanBatchID;
            // Results is left null here, so the script must assign a dictionary before adding
            // entries.
            DocumentIDs = documentIDs;
        }
    }
}
