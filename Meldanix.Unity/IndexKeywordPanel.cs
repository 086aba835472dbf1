using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// The keyword panel of a document being indexed or scanned: its document type, date and
    /// keyword records, and for scanning the scan mode and scan format.
    /// </summary>
    public class IndexKeywordPanel : UnityObject
    {
        public DateTime DocumentDate { get; }

        public DocumentType DocumentType
        {
            get
            {
                // Read again on every access, as DocumentKeywordPanel does.
                return Application.Core.DocumentTypes.Find(DocumentTypeID);
            }
        }

        public KeywordRecordList KeywordRecords { get; }

        /// <summary>
        /// The scan format, or null when the panel has none.
        /// </summary>
        public ScanFormat ScanFormat
        {
            get
            {
                return ScanFormatID > 0 ? Application.Core.BatchManagement.ScanFormats.Find(ScanFormatID) : null;
            }
        }

        public ScanMode ScanMode { get; }

        internal long DocumentTypeID { get; }

        internal long ScanFormatID { get; }

        internal IndexKeywordPanel(Application app, long documentTypeID, DateTime documentDate, KeywordRecordList keywordRecords)
            : this(app, documentTypeID, documentDate, keywordRecords, ScanMode.Unknown, 0)
        {
        }

        internal IndexKeywordPanel(Application app, long documentTypeID, DateTime documentDate, KeywordRecordList keywordRecords,
            ScanMode scanMode, long scanFormatID)
            : base(app)
        {
            DocumentTypeID = documentTypeID;
            DocumentDate = documentDate;
            KeywordRecords = keywordRecords;
            ScanMode = scanMode;
            ScanFormatID = scanFormatID;
        }
    }
}
