/*
 * Holds the report's constants and shared state, and one buffered text line per
 * ReportGeneratorHitInfo, kept either as characters or as compressed bytes with their encoding.
 * ReportGeneratorBase looks up the text search report document type to get the page height and
 * marks the start time. It later archives the finished text as a document of that type, then
 * renames and saves it. initReportInformation must run before any paging logic reads _pageHeight
 * or the header uses StartDate.
 */
using Meldanix.Common;
using Meldanix.Core.Reporting;
using Meldanix.Keywords;
using FenteLor;
using System;
using Meldanix.Core.Compression;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Text
{
    #region class ReportGeneratorHitInfo
    /// <summary>
    /// One buffered report line. The compression agent decides which of the two arrays carries the
    /// text.
    /// </summary>
    internal class ReportGeneratorHitInfo
    {
        public CompressionAgent CompressionType;
        public byte[] LineAsBytes;
        public long LineAsBytesLength;
        public char[] LineAsCharacters;
        public long LineAsCharactersLength;

        public System.Text.Encoding Encoding;

        public ReportGeneratorHitInfo(CompressionAgent agent, System.Text.Encoding encoding)
        {
            this.CompressionType = agent;
            this.Encoding = encoding;

            // Only the array matching the agent is allocated and the other stays null, so any
            // reader must branch on CompressionType the same way the report writer does.
            if (this.CompressionType == CompressionAgent.None)
            {
                this.LineAsCharacters = new char[128];
            }
            else
            {
                this.LineAsBytes = new byte[128];
            }
        }

        /// <summary>
        /// Resets only the lengths and keeps both arrays, so the buffer can be refilled without
        /// allocating again.
        /// </summary>
        public void Clear()
        {
            this.LineAsBytesLength = 0;
            this.LineAsCharactersLength = 0;
        }
    }
    #endregion

    /// <summary>
    /// Base report object. Stores constants used to generate the report.
    /// </summary>
    internal class ReportGeneratorBase : Meldanix.Core.Reporting.ReportBase
    {
        protected const char DELIM = '\x263a';
        protected const long SYS_TEXT_SEARCH_REPORTS_DOCTYPEID = 4L;
        protected const string SEPARATOR = "----------------------------------------------------------------------------------------------------";
        protected const string REPORT_ID = "SRCRPT004";
        protected const string SPACE_DASH_SPACE = " - ";
        protected long _docID; // Document to search in. If 0, then search all.
        protected string _searchString;
        protected long _reportLineNumber;
        /// <summary>
        /// Zero until initReportInformation copies LinesPerPage from the report document type.
        /// Page-break checks compare _reportLineNumber against it.
        /// </summary>
        protected long _pageHeight;
        protected long _hitCount; // Total hits in document
        protected long _docHitCount; // Number of documents with hits.
        protected long _docCount; // Total documents searched.
        protected DocumentType _textSearchReportDocType;
        protected long _currentPage = 1;

        /// <summary>
        /// Gets or sets the number of hits.
        /// </summary>
        /// <value>The number of hits.</value>
        public long HitCount
        {
            get { return _hitCount; }
            set { _hitCount = value; }
        }

        public ReportGeneratorBase(Session session) :
            base(session, ReportFormat.Text, false)
        {
        }

        /// <summary>
        /// Any failure, including the document type lookup, is rethrown as one exception with the
        /// original as its inner exception. Until this succeeds, _pageHeight stays zero.
        /// </summary>
        protected void initReportInformation()
        {
            try
            {
                _textSearchReportDocType = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(SYS_TEXT_SEARCH_REPORTS_DOCTYPEID);
                DocumentTypeProperties props = DocumentTypeProperties.GetDocumentTypeProperties(_textSearchReportDocType);
                _pageHeight = props.LinesPerPage;
                MarkStartTime();
            }
            catch (Exception aex)
            {
                throw new Exception("Failed to initialize text search report.", aex);
            }
        }

        /// <summary>
        /// Imports the report.
        /// </summary>
        /// <returns>Document.</returns>
        /// <exception cref="System.Exception">Failed to archive text search report.</exception>
        public Document ImportReport()
        {
            Document doc = null;

            try
            {
                // The report text is archived first; the name is applied and saved afterwards, so
                // the document already exists if building the name fails.
                doc = this.archiveReport();

                string docType = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(SYS_TEXT_SEARCH_REPORTS_DOCTYPEID).Name;
                // Joins the parts with " - ". For example, description D, type T, user U and
                // search S give "D - T - U - S - " followed by the start date. An empty
                // description still leaves the leading separator.
                string reportName = _reportDescription + SPACE_DASH_SPACE + docType + SPACE_DASH_SPACE +
                    this.Session.User.DisplayName + SPACE_DASH_SPACE + _searchString + SPACE_DASH_SPACE +
                    DateTimeFormatUtility.ToString(this.StartDate, DateTimeFormat.Date);
                doc.Name = reportName;
                doc.Save();
            }
            catch (Exception aex)
            {
                throw new Exception("Failed to archive text search report.", aex);
            }
            finally
            {
                // Runs on both success and failure, so the generator is disposed after any import
                // attempt and must not be used again.
                Dispose();
            }

            return doc;
        }

        /// <summary>
        /// Gets the document storage properties.
        /// </summary>
        /// <returns>DocumentStorageProperties.</returns>
        protected override DocumentStorageProperties GetDocumentStorageProperties()
        {
            DocumentStorageProperties props = new DocumentStorageProperties();
            props.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(SYS_TEXT_SEARCH_REPORTS_DOCTYPEID);
            props.SystemProperties.FileType = props.DocumentProperties.DocumentType.FileType;
            Meldanix.Common.Core.Keywords.KeywordList keywords = new Meldanix.Common.Core.Keywords.KeywordList();

            // The Description keyword is attached only for a non-empty description; otherwise an
            // empty keyword list is stored.
            if (!string.IsNullOrEmpty(_reportDescription))
            {
                Meldanix.Common.Core.Keywords.Keyword descKW = KeywordType.GetSystemKeywordType(this.Session.DataSourceName, SystemKeywordTypes.Description).CreateKeyword(this.Session);
                descKW.SetValue(_reportDescription);
                keywords.Add(descKW);
            }

            props.KeywordProperties.Keywords = keywords;
            return props;
        }
    }
}
