using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Reporting;
using Meldanix.Keywords;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Properties used to define how to execute the Keyword List Report.
    /// </summary>
    public class KeywordListReportProperties
    {
        #region Constructors (1)

        /// <summary>
        /// Default constructor for <see cref="KeywordListReportProperties"/>.
        /// Initialized the Delimiter to a '"', Separator to a ',', DateSeparator to '/'.
        /// </summary>
        public KeywordListReportProperties()
        {
            DocumentIDs = new List<long>();
            KeywordTypeIDs = new List<long>();

            // Defaults give quoted, comma-separated values such as "a","b".
            Delimiter = "\"";
            Separator = ",";
            DateSeparator = DateSeparator.Slash;
            AddKeywordTypeHeader = false;
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// Keyword Report CSV delimiter
        /// </summary>
        public string Delimiter { get; set; }

        /// <summary>
        /// Keyword Report CSV separator
        /// </summary>
        public string Separator { get; set; }

        /// <summary>
        /// Separator used in document dates written to the Keyword Report
        /// </summary>
        public DateSeparator DateSeparator { get; set; }

        /// <summary>
        /// Whether a header line with the keyword type names is written to the Keyword Report
        /// </summary>
        public bool AddKeywordTypeHeader { get; set; }

        /// <summary>
        /// List of documents that are to be used in the Keyword List Report.
        /// </summary>
        public List<Int64> DocumentIDs { get; private set; }

        /// <summary>
        /// List of keyword types to generate a Keyword List Report for.
        /// </summary>
        public List<Int64> KeywordTypeIDs { get; private set; }

        #endregion Properties
        
        #region Methods (2)

        /// <summary>
        /// Adds a document to the Keyword List Report.
        /// </summary>
        /// <param name="documentID">ID of a document within OnBase.</param>
        public void AddDocumentToReport(Int64 documentID)
        {
            // Duplicate IDs are ignored; list order is the order rows are written.
            if (!DocumentIDs.Contains(documentID))
            {
                DocumentIDs.Add(documentID);
            }
        }

        /// <summary>
        /// Adds a keyword type to the Keyword List Report.
        /// </summary>
        /// <param name="keywordTypeID">ID of a keyword type to be used in the report.</param>
        public void AddKeywordTypeToReport(Int64 keywordTypeID)
        {
            // Duplicate IDs are ignored; list order is the column order of the report.
            if (!KeywordTypeIDs.Contains(keywordTypeID))
            {
                KeywordTypeIDs.Add(keywordTypeID);
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// A report containing the requested keywords for a list of Documents.
    /// </summary>
    public class KeywordListReport : ReportBase
    {
        #region Fields (8)

        private StringBuilder _line;
        private bool _isNewlineSeparatorRequested;
        private const string SLASH = "/";
        private const string DASH = "-";
        private const string NEWLINE = "\n";

        private KeywordListReportProperties _properties;
        private List<Document> _documentList;
        private List<KeywordListReportItem> _requestedReportItems;
        private List<KeywordListReportItem> _finalReportItems;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Constructor for Keyword List Report. Executes a search for the list of Documents and
        /// queries for the requested KeywordTypes.
        /// </summary>
        /// <param name="session">The current Session.</param>
        /// <param name="properties">Properties that define how to execute the Keyword List Report.</param>
        public KeywordListReport(Session session, KeywordListReportProperties properties)
            : base(session, ReportFormat.Text)
        {
            _documentList = new List<Document>();
            _requestedReportItems = new List<KeywordListReportItem>();
            _finalReportItems = new List<KeywordListReportItem>();
            _line = new StringBuilder();
            _properties = properties;

            // A newline separator puts each value on its own line, and the line-end trimming is
            // skipped.
            _isNewlineSeparatorRequested = isNewlineSeparatorRequested(_properties.Separator);

            // All querying happens in the constructor, so properties changed later have no effect
            // on this instance.
            getRequestedDocuments();
            getRequestedKeywordTypes();
            // Needs both the documents and the requested types, so it must run after the two loads
            // above.
            determineMutuallyInclusiveKeywordTypes();
        }

        #endregion Constructors

        #region Methods (12)

        private bool isNewlineSeparatorRequested(string separator)
        {
            return string.Equals(separator, NEWLINE);
        }

        /// <summary>
        /// Generates a Keyword List Report for each Document. Requested Keyword values
        /// will be added to the Report based on the Properties specified by the user.
        /// </summary>
        /// <returns>Memory Stream containing the Report.</returns>
        public Stream GenerateKeywordListReport()
        {
            // The StreamWriter is closed before the trailing bytes are trimmed, so the stream
            // length includes everything written.
            addKeywordTypeHeader();
            addFirstInstanceOfEachKeywordToReport();
            closeStreams();
            removeLastSeparator();
            return ReportStream;
        }

        private void determineMutuallyInclusiveKeywordTypes()
        {
            // With no documents found, no columns are kept, and the header line has nothing in it.
            if (_documentList.Count > 0)
            {
                foreach (KeywordListReportItem item in _requestedReportItems)
                {
                    if(item.ItemType == ItemType.DocumentDate)
                    {
                        _finalReportItems.Add(item);
                    }
                    else
                    {
                        // A keyword type is kept only if every document has it, so one document
                        // without it drops the whole column; a document date column is always
                        // kept.
                        determineFinalKeywords(item);                        
                    }
                }
            }
        }

        private void determineFinalKeywords(KeywordListReportItem reportItem)
        {
            bool isContainedInAllDocuments = true;

            foreach (Document document in _documentList)
            {
                // A null result means the type is missing from this document.
                if (document.KeywordTypeContainer.KeywordRecordTypes.IsKeywordTypePresent(reportItem.KeywordType) == null)
                {
                    isContainedInAllDocuments = false;
                    break;
                }
            }

            if (isContainedInAllDocuments)
            {
                _finalReportItems.Add(reportItem);
            }
        }

        private void getRequestedDocuments()
        {
            DocumentQuery query = new DocumentQuery(Session);           
            // With no IDs given, no query runs and the report has no rows.
            if (_properties.DocumentIDs.Count > 0)
            {
                query.AddIDList(_properties.DocumentIDs);

                DocumentList docs = null;
                using (DocumentResults results = query.Execute())
                {
                    if (null != results)
                    {
                        docs = results.ReadToEnd();
                    }
                }

                // Rows follow the order of the requested IDs, not the query result; IDs the query
                // did not return are skipped.
                if (null != docs)
                    foreach (Int64 docId in _properties.DocumentIDs)
                    {
                        if (docs.ContainsID(docId))
                        {
                            _documentList.Add(docs.Find(docId));
                        }
                    }
            }
        }

        private void getRequestedKeywordTypes()
        {
            foreach (Int64 id in _properties.KeywordTypeIDs)
            {
                KeywordListReportItem reportItem = new KeywordListReportItem();

                // -1 stands for the document date column rather than a keyword type.
                if (id == -1)
                {
                    reportItem.ItemType = ItemType.DocumentDate;
                    _requestedReportItems.Add(reportItem);
                }
                else
                {
                    // Unknown keyword type IDs are dropped without error.
                    KeywordType keywordType = KeywordType.FromID(Session.DataSourceName, id);
                    if (keywordType != null)
                    {
                        reportItem.ItemType = ItemType.Keyword;
                        reportItem.KeywordType = keywordType;
                        _requestedReportItems.Add(reportItem);
                    }
                }
            }
            // A request that is empty or holds only the document date is cleared, so such a report
            // gets no columns.
            if (!isKeywordTypeRequestValid())
            {
                _requestedReportItems.Clear();
            }
        }

        private bool isKeywordTypeRequestValid()
        {
            if (_requestedReportItems.Count > 1)
            {
                return true;
            }
            else if (_requestedReportItems.Count == 1 && _requestedReportItems[0].ItemType != ItemType.DocumentDate)
            {
                return true;
            }
            return false;
        }

        private void addKeywordTypeHeader()
        {
            if (_properties.AddKeywordTypeHeader)
            {
                foreach (KeywordListReportItem item in _finalReportItems)
                {
                    // The document date column is headed by a localized string; keyword columns
                    // use the type's localized name.
                    string header = Meldanix.Localization.Strings.GetString("STR_RC_DOCUMENTDATE");
                    if (item.ItemType != ItemType.DocumentDate)
                    {
                        header = item.KeywordType.NameLocalized;
                    }
                    addItemToReport(header);
                }
                addNewlineToReport();
            }
        }

        private void addFirstInstanceOfEachKeywordToReport()
        {
            foreach (Document doc in _documentList)
            {
                // Clears the previous document's line; the header line is written through the same
                // buffer before this loop.
                _line.Length = 0;
                foreach (KeywordListReportItem item in _finalReportItems)
                {
                    string itemValue = string.Empty;
                    if (item.ItemType == ItemType.DocumentDate)
                    {
                        itemValue = getFormattedDate(doc);
                    }
                    else
                    {
                        itemValue = addKeywordValueToReport(doc, item);
                    }
                    addItemToReport(itemValue);
                }
                addNewlineToReport();
            }
        }

        private string addKeywordValueToReport(Document document, KeywordListReportItem item)
        {
            Keyword keyword;
            string keywordValue = string.Empty;
            // Only the first value of the keyword is written; a document without one gets an empty
            // quoted value.
            if (document.TryGetFirstKeyword(item.KeywordType, out keyword))
            {
                keywordValue = keyword.Value.GetLocalizedString();
                // Cleaned so values containing delimiters do not break the delimited layout.
                keywordValue = StringUtils.SanitizeCsvString(keywordValue, '\'', true);
            }
            return keywordValue;
        }

        private string getFormattedDate(Document document)
        {
            string sessionDateFormat = Session.DateFormat;
            // Uses the session's date format; the separator swap below then applies only to '/',
            // '-' and '.'. For example, with Dash, 12/31/2020 becomes 12-31-2020.
            string formattedDate = document.DocumentDate.ToString(sessionDateFormat);
            switch (_properties.DateSeparator)
            {
                case DateSeparator.Dash:
                    formattedDate = formattedDate.Replace(SLASH, DASH);
                    formattedDate = formattedDate.Replace(".", DASH);
                    break;
                case DateSeparator.Slash:
                    formattedDate = formattedDate.Replace(DASH, SLASH);
                    formattedDate = formattedDate.Replace(".", SLASH);
                    break;
                default:
                    break;
            }
            return formattedDate;
        }

        private void addItemToReport(string item)
        {
            _line.Append(_properties.Delimiter);
            _line.Append(item);
            _line.Append(_properties.Delimiter);
            // A newline separator ends every value with a line break instead of the separator
            // string.
            if (_isNewlineSeparatorRequested)
            {
                _line.AppendLine();
            }
            else
            {
                _line.Append(_properties.Separator);
            }
        }

        private void addNewlineToReport()
        {
            if (!_isNewlineSeparatorRequested)
            {
                // Takes off one character, the trailing separator, which fits only a one-character
                // Separator; an empty line is left as it is.
                if (_line.Length > 0)
                {
                    _line.Remove(_line.Length - 1, 1);
                }
                _line.AppendLine();
            }
            // Written even when the line is empty, so a document with no columns adds a blank
            // line.
            ReportBuilder.Write(_line.ToString());
        }

        private void closeStreams()
        {
            ReportBuilder.Flush();
            ReportBuilder.Close();
        }

        private void removeLastSeparator()
        {
            // Short output is emptied completely; otherwise two bytes are cut, taken to be the
            // final line break written by AppendLine.
            if (ReportStream.Length < 5)
            {
                ReportStream.SetLength(0);
            }
            else
            {
                ReportStream.SetLength(ReportStream.Length - 2);
            }
        }

        #endregion Methods
        #region Nested Classes (2)

        /// <summary>
        /// One column of the report: a keyword type, or the document date with KeywordType left
        /// null.
        /// </summary>
        private class KeywordListReportItem
        {
            public KeywordType KeywordType { get; set; }
            public ItemType ItemType { get; set; }
        }

        private enum ItemType
        {
            Keyword,
            DocumentDate
        }
        #endregion Nested Classes (2)
    }
}
