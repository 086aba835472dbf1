using Meldanix.Types;
using System;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// Values a custom barcode script returns, to be applied to the batch.
    /// </summary>
    public class BarcodeScriptResults
    {
        /// <summary>
        /// Element list for any index values to index with the batch.
        /// </summary>
        public ElementList ScriptKeywordRecords { get; set; }
        
        /// <summary>
        /// Element list for any unique index values to index with the batch.
        /// </summary>
        public ElementList ScriptUniqueKeywords { get; set; }

        /// <summary>
        /// If there is something to note about the barcode, put the message here.
        /// This will be appended to any pre-existing message for the batch.
        /// </summary>
        public string ResultMessage { get; set; }

        /// <summary>
        /// True indicates that the scanner should delete the page in cases where 2-Sided is selected.
        /// </summary>
        public bool DeletePage { get; set; }

        /// <summary>
        /// Document Type ID to index the batch with.
        /// </summary>
        public long NewDocTypeID { get; set; }

        /// <summary>
        /// Indicates the value of @DD:DocDate
        /// </summary>
        public DateTime NewDocDate { get; set; }
    }
}
