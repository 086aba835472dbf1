using System.Collections.Generic;

namespace Meldanix.Unity
{
    /// <summary>
    /// Container for all the options used to print a rendition. 
    /// </summary>
    /// <example>
    /// This example demonstrates how you can create a print request to print a document to the default print queue.
    /// <code source="..\\..\\Doc_Snippets\\PrintExamples.cs" region="PrintDocument" lang="cs"/>
    /// </example>
    public sealed class PrintRequestProperties
    {
        /// <summary>
        /// Gets and Sets The job name of the print request
        /// </summary>
        /// <remarks>
        /// This property will be equal to PrintJob.Name
        /// </remarks>
        public string Name { get; set; }

        /// <summary>
        /// Number of copies to be printed.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public long? NumberOfCopies { get; set; }

        /// <summary>
        /// page end when using a print range.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public long? PageEnd { get; set; }

        /// <summary>
        /// Page start when using a print range.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public long? PageStart { get; set; }

        /// <summary>
        /// The print flag to print note annotations on the document.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public bool? PrintAnnotationOnDocument { get; set; }

        /// <summary>
        /// Flag to set PrintFormat in which to use, i.e. overlay format.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the Print Queue settings
        /// </remarks>
        public PrintFormat PrintFormat { get; set; }

        /// <summary>
        /// Flag to enable printing in color when device allows.
        /// </summary>
        /// <remarks>Setting this flag will have no affect on a printing device
        /// that does not support color printing</remarks>
        public bool? PrintInColor { get; set; }

        /// <summary>
        /// Flag to print annotations after the document in the job.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public bool? PrintNoteTextAfterDocument { get; set; }

        /// <summary>
        /// Flag to print annotations on the document in the job.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public bool? PrintNoteTextOnDocument { get; set; }

        /// <summary>
        /// Orientation in which to print. 
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// An exception may be thrown if this value not supported by the printer
        /// </remarks>
        public PrintOrientation? PrintOrientation { get; set; }

        /// <summary>
        /// Flag set to print with overlay
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public bool? PrintOverlay { get; set; }

        /// <summary>
        /// Flag set to print a page range.
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting.
        /// </remarks>
        /// <remarks>
        /// To print specific pages, this flag must be set. Then use <see cref="PageStart"/>, and <see cref="PageEnd"/> to
        /// specify the range of pages to print.
        /// </remarks>
        public PrintRange? PrintRange { get; set; }

        /// <summary>
        /// Gets The documents to include in this print request
        /// </summary>
        internal ICollection<Document> Documents { get; }

        /// <summary>
        /// Gets the printer the print request will be sent to
        /// </summary>
        internal PrintQueue PrintQueue { get; }

        /// <summary>
        /// Flag which specifies if the documents in the document ID list should be sent in individual 
        /// print jobs (single), or all be a part of one (multiple).
        /// </summary>
        /// <remarks>
        /// Set to null to use the default, which is the print queue setting
        /// </remarks>
        public bool? SingleJob { get; set; }

        /// <summary>
        /// Documents and queue are fixed at construction. Every other option starts as null, which
        /// means the queue's own setting applies.
        /// </summary>
        internal PrintRequestProperties(ICollection<Document> documentsToPrint, PrintQueue printQueue)
        {
            // Only the two references are checked here. An empty collection passes and is rejected
            // later by PrintManagement.EnqueuePrintRequest.
            if (documentsToPrint == null)
            {
                throw ArgumentExceptions.ObjectNull("documentsToPrint");
            }
            if (printQueue == null)
            {
                throw ArgumentExceptions.ObjectNull("printQueue");
            }
            // The caller's collection is kept by reference, not copied, so changes made to it
            // before enqueueing are sent with the request.
            Documents = documentsToPrint;
            PrintQueue = printQueue;
        }
    }
}
