using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Result class that contains information about barcode processing on a page
    /// </summary>
    public class BarCodePageResult
    {
        /// <summary>
        /// Internal so that only barcode processing creates page results; Page is fixed for the
        /// object's lifetime.
        /// </summary>
        internal BarCodePageResult(DocumentPage page)
        {
            Page = page;
        }

        /// <summary>
        /// The <see cref="DocumentPage"/> that was processed
        /// </summary>
        public DocumentPage Page { get; private set; }

        /// <summary>
        /// True if the page was a patch code and therefore processed as such
        /// </summary>
        public bool PatchCodeProcessed { get; internal set; }

        /// <summary>
        /// True if the page was a blank page and the document was separated
        /// </summary>
        public bool BlankPageSeparated { get; internal set; }

        /// <summary>
        /// The messages generated during barcode processing for this page
        /// </summary>
        /// <seealso cref="BarCodeMessageEventArgs"/>
        public IReadOnlyCollection<BarCodeMessageEventArgs> Messages => _messages;

        internal void AddMessage(BarCodeMessageEventArgs args)
        {
            _messages.Add(args);
        }

        /// <summary>
        /// Messages hands out this same list as a read-only view, so callers see later additions
        /// but can only add through AddMessage.
        /// </summary>
        private readonly List<BarCodeMessageEventArgs> _messages = new List<BarCodeMessageEventArgs>();
    }

    /// <summary>
    /// Result class that contains information about barcode processing on a document
    /// </summary>
    public class BarCodeProcessResult
    {
        /// <summary>
        /// The count of barcodes found in documents
        /// </summary>
        public long BarcodeCount { get; internal set; }

        /// <summary>
        /// <see cref="BarCodePageResult"/>s that describe the barcode results for each individual page
        /// </summary>
        public IList<BarCodePageResult> PageResults => _pageResults;

        /// <summary>
        /// Documents that were created during barcode processing
        /// </summary>
        /// <remarks>
        /// Documents can be created through separator pages and quick documents.
        /// CreatedDocuments may be empty
        /// </remarks>
        public IList<Document> CreatedDocuments => _createdDocuments;

        /// <summary>
        /// True if barcodes were found, a patch code was processed or a document was separated due to a blank page
        /// </summary>
        public bool WereDocumentsModified
        {
            get
            {
                // Any barcode at all counts as a modification, so the page scan is skipped;
                // BarcodeCount is a total that never goes negative through the shown setters.
                if (BarcodeCount > 0)
                {
                    return true;
                }

                // With no barcodes, only page flags decide; an empty PageResults list yields
                // false.
                return PageResults.Any(page => page.PatchCodeProcessed || page.BlankPageSeparated);
            }
        }

        /// <summary>
        /// Both lists are created once and never replaced; PageResults and CreatedDocuments expose
        /// them directly, so callers may add or remove entries.
        /// </summary>
        private readonly List<BarCodePageResult> _pageResults = new List<BarCodePageResult>();
        private readonly List<Document> _createdDocuments = new List<Document>();
    }
}
