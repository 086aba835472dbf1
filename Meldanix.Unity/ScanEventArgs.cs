using Meldanix.Unity.WorkView;

namespace Meldanix.Unity
{
    /// <summary>
    /// The event arguments provided to the <see cref="ScanQueue.BarcodeProcessing"/> event.
    /// </summary>
    public class ScanQueueBarcodeProcessingEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets this event's <see cref="Barcode"/>.
        /// </summary>
        /// <returns>This event's <see cref="Barcode"/>.</returns>
        public Barcode Barcode { get; }

        /// <summary>
        /// Gets the <see cref="BarcodePage"/> currently being
        /// processed by the scan import process.
        /// </summary>
        /// <returns>The <see cref="BarcodePage"/>.</returns>
        public BarcodePage BarcodePage { get; }

        /// <summary>
        /// Gets this event's <see cref="ScanQueueBarcodeProcessingEventResults"/>.
        /// </summary>
        /// <returns>This event's <see cref="ScanQueueBarcodeProcessingEventResults"/>.</returns>
        public ScanQueueBarcodeProcessingEventResults Results { get; }

        /// <summary>
        /// Gets the <see cref="ScanQueue"/> that is currently
        /// importing documents into the Content Server.
        /// </summary>
        /// <returns>The <see cref="ScanQueue"/>.</returns>
        public ScanQueue ScanQueue { get; }

        internal ScanQueueBarcodeProcessingEventArgs(ScanQueue scanQueue, Barcode barcode, BarcodePage barcodePage)
        {
            this.ScanQueue = scanQueue;
            this.Barcode = barcode;
            this.BarcodePage = barcodePage;
            // Results are built from the page as it is now, so the page's delete flag and keywords
            // become the defaults the script can change.
            this.Results = new ScanQueueBarcodeProcessingEventResults(barcodePage);
        }
    }

    /// <summary>
    /// The event results that are returned by the end client in the
    /// <see cref="ScanQueue.BarcodeProcessing"/> event.
    /// </summary>
    public class ScanQueueBarcodeProcessingEventResults
    {
        /// <summary>
        /// Gets the updates for the document, and keyword values, matching 
        /// the barcode in the ScanQueueBarcodeProcessing event.
        /// </summary>
        public BarcodeDocumentUpdates BarcodeDocumentUpdates { get; }

        internal bool DeletePage { get; private set; }
        internal string ResultMessage { get; private set; }

        internal ScanQueueBarcodeProcessingEventResults(BarcodePage barcodePage)
        {
            this.DeletePage = barcodePage.DeletePage;
            // Passes the page's uniqueness keywords on, where they are cloned. Uniqueness changes
            // go into the updates, not back onto the page.
            this.BarcodeDocumentUpdates = new BarcodeDocumentUpdates(barcodePage.DocumentType, barcodePage.CurrentKeywordRecords, barcodePage.UniquenessKeywords);
        }

		/// <summary>
		/// Sets whether or not the page being imported should be deleted.  By default all pages are imported.
		/// </summary>
		/// <param name="delete"><c>True</c> indicates the page should be deleted.</param>
        public void SetDeletePage(bool delete)
        {
            DeletePage = delete;
        }

		/// <summary>
		/// Sets the result message.
		/// </summary>
		/// <param name="message">The message to include in the diagnostics console.</param>
        public void SetResultMessage(string message)
        {
            ResultMessage = message;
        }
    }
}
