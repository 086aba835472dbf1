using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Event args for the MultiPageOCRPerformed event from the scan handler.
    /// </summary>
    public class MultiPageOCREventArgs : EventArgs
    {
        private Meldanix.Common.DataCapture.RecognizedDocumentList _documentOcrResults;

        /// <summary>
        /// Constructor for the MultiPageOCREventArgs class.
        /// </summary>
        /// <param name="documentOcrResults">OCR results provided by scan to be
        /// added as an event arg.
        /// <see cref="RecognizedDocumentList" /></param>
        public MultiPageOCREventArgs(Meldanix.Common.DataCapture.RecognizedDocumentList documentOcrResults)
        {
            // Stored as given, with no null check or copy, so handlers share the caller's list.
            _documentOcrResults = documentOcrResults;
        }

        /// <summary>
        /// Getter for document OCR results.
        /// <see cref="RecognizedDocumentList" />
        /// </summary>
        /// <value>ScanFromDiskGlobals.DocumentOCRResults</value>
        public Meldanix.Common.DataCapture.RecognizedDocumentList DocumentOcrResults
        {
            get { return _documentOcrResults; }
        }
    }
}
