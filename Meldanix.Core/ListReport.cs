using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Reporting;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Meldanix.Core
{
	/// <summary>
	/// This class can be used to generate a Results List Report based on the Meldanix.Core.DocumentResults object.
	/// </summary>
	public class ListReport : ReportBase
	{
		/// <summary>
		/// Document type ID used when archiving the report.
		/// </summary>
		private const long SYS_LIST_CONTENTS_REPORTS_DOCTYPEID = 55;
		private long _generatedDocID;
		private List<long> _documentHandles;
		private List<string> _documentNames;
		private DocumentResults _docResults;
		/// <summary>
		/// Stays within MIN_LINES_PER_PAGE to MAX_LINES_PER_PAGE (9 to 66) through the LinesPerPage
		/// setter.
		/// </summary>
		private int _linesPerPage = MAX_LINES_PER_PAGE;
		private bool _showPageHeaders = true;
		private bool _showSummaryInfo = true;
		private string _searchTitle = String.Empty;
		private string _reportSummaryText = String.Empty;
		/// <summary>
		/// This flag indicates whether the normal Dispose logic on _docResults
		/// should be performed.
		/// </summary>
		private bool _suppressDisposeDocResults;

		private bool _isDisposed;

		private const int MAX_LINES_PER_PAGE = 66;
		private const int HEADER_LINE_COUNT = 5;
		private const int REPORT_SUMMARY_LINE_COUNT = 3;
		private const int SUMMARY_INFO_LINE_COUNT = 4;
		private const int MIN_LINES_PER_PAGE = 9;

		private const string SEPARATOR = "----------------------------------------------------------------------------------------------------";
		private const string REPORT_ID = "LSTRPT055";
		private const string CDATA_BEGIN = "<![CDATA[";
		private const string CDATA_END = "]]>";

		/// <summary>
		/// Initializes a ListReport object based on the provided Meldanix.Core.Session and
		/// Meldanix.Core.Reporting.ReportFormat object.
		/// </summary>
		/// <param name="session">Meldanix.Core.Session used to generate this report.</param>
		/// <param name="reportFormat">Meldanix.Core.Reporting.ReportFormat format for this report.</param>
		public ListReport(Session session, ReportFormat reportFormat)
			: base(session, reportFormat, false)
		{ }

		/// <summary>
		/// Indicates whether this report will be archived in Meldanix.Core system that invoked it.
		/// </summary>
		public bool ArchiveReportAfterCreation { get; set; }

		/// <summary>
		/// This property effectively sets the maximum dataline rows that will appear on each page of the report. The
		/// min value that can be set is 9, the max value is 66.
		/// </summary>
		public int LinesPerPage
		{
			get { return _linesPerPage; }
			// Values outside the range are clamped, not rejected; for example 5 becomes 9 and 100
			// becomes 66.
			set
			{
				_linesPerPage = value;
				if (_linesPerPage < MIN_LINES_PER_PAGE)
					_linesPerPage = MIN_LINES_PER_PAGE;
				if (_linesPerPage > MAX_LINES_PER_PAGE)
					_linesPerPage = MAX_LINES_PER_PAGE;
			}
		}

		/// <summary>
		/// Indicates whether the page headers will appear on each page of the report.
		/// </summary>
		public bool ShowPageHeaders
		{
			get { return _showPageHeaders; }
			set { _showPageHeaders = value; }
		}

		/// <summary>
		/// This title string, passed to the List report, is included and is displayed on the page header, 
		/// after the 3rd line of separator lines.
		/// </summary>
		public string SearchTitle
		{
			get { return _searchTitle; }
			set { _searchTitle = value; }
		}

		/// <summary>
		/// This string, passed to the List report, contains additional information that will be appended, in CDATA, into the xml report.
		/// </summary>
		public string ReportSummaryText
		{
			get { return _reportSummaryText; }
			set { _reportSummaryText = value; }
		}

		/// <summary>
		/// Indicates whether the summary info text will be appended at the end of the report.
		/// </summary>
		public bool ShowSummaryInfo
		{
			get { return _showSummaryInfo; }
			set { _showSummaryInfo = value; }
		}

		/// <summary>
		/// This property will contain a valid doc ID for this List report, only when ArchiveReportAfterCreation is set to true.
		/// This will return 0 if the report has not yet been archived.
		/// </summary>
		public long GeneratedDocumentID
		{
			get { return _generatedDocID; }
		}

		/// <summary>
		/// Method override to setup document standard properties for the 
		/// report document
		/// </summary>
		protected override DocumentStorageProperties GetDocumentStorageProperties()
		{
			DocumentStorageProperties docProps = new DocumentStorageProperties();
			DocumentType reportDocType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(SYS_LIST_CONTENTS_REPORTS_DOCTYPEID);
			docProps.DocumentProperties.DocumentType = reportDocType;
			// File type with ID 1 is assigned to the archived report.
			docProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(1);
			return docProps;
		}

		/// <summary>
		/// Generates the report based on the List report parameters.  The report is
		/// returned as a string and can optionally be archived.  If the
		/// report is archived the archived document's ID is available through GeneratedDocumentID.
		/// </summary>
		/// <returns>Returns a string containing the entire content of the generated report.</returns>
		public string GenerateReport()
		{
			// Document names must be loaded before either format is written, since both loops read
			// _documentNames.
			initializeDocumentNames();
			MarkStartTime();
			if (_format == ReportFormat.Txt)
				createTextReport();
			else
				createXmlReport();

			// When archiving, storeReport takes care of the stream; otherwise the builder is
			// flushed and closed here so everything reaches ReportStream before it is read back.
			if (ArchiveReportAfterCreation)
				_generatedDocID = storeReport();
			else
			{
				// Flush the stream
				ReportBuilder.Flush();
				ReportBuilder.Close();
			}

			// Reads from the current position of ReportStream, so the result depends on where
			// storeReport or Close leaves that stream.
			StreamReader stm = new StreamReader(this.ReportStream);
			return stm.ReadToEnd();
		}

		/// <summary>
		/// Adds a document ID for which to generate a report entry.
		/// </summary>
		/// <param name="id">The long ID of the document to add to the report.</param>
		public void AddDocumentID(long id)
		{
			// Defer creation of doc handle list until document info is needed
			if (_documentHandles == null)
				_documentHandles = new List<long>();
			_documentHandles.Add(id);
		}

		/// <summary>
		/// Gets or sets a DocumentResults object containing the documents for which
		/// the report should be generated.  This will take precedence over any documents
		/// specified via the AddDocumentID method.  Users can optionally specify a flag to
		/// suppress the dispose function of the given DocumentResults.  In such cases
		/// the user would be required to call this function.
		/// </summary>
		public DocumentResults DocumentResults
		{
			set { _docResults = value; }
		}

		/// <summary>
		/// This boolean is used to suppress the default dispose of the doc results when the list report is disposed of.
		/// </summary>
		public bool SuppressDisposeDocumentResults { set { _suppressDisposeDocResults = value; } }

		/// <summary>
		/// Creates a text based report (txt file) that actually mirrors the report appearance
		/// of the report in the Folders and Documents/List Report option.
		/// </summary>
		private void createTextReport()
		{
			// lineCount counts from 1, the line about to be written on the page; a page break
			// happens once it passes LinesPerPage.
			int lineCount = 1;
			int pageCount = 1;
			int docCount = 0;

			bool reportSummaryAdded = false;

			foreach (string docInfo in _documentNames)
			{
				// The header goes at the top of each page only when that page receives a document,
				// so an empty list produces no header at all.
				if (ShowPageHeaders && lineCount == 1)
					lineCount += addTextPageHeader(pageCount);

				// Only add the first time through
				if (ReportSummaryText.Length > 0 && pageCount == 1 && !reportSummaryAdded)
				{
					lineCount += addTextReportSummary();
					reportSummaryAdded = true;
				}

				++docCount;

				ReportBuilder.WriteLine(docInfo);
				++lineCount;

				// Pages are padded up to MAX_LINES_PER_PAGE, not LinesPerPage. With LinesPerPage
				// 20, lines 21 to 66 come out blank, so every page is 66 lines long.
				if (lineCount > LinesPerPage)
				{
					// Since we're going to start the line count over, let's print
					// the remaining empty lines of the current page.
					for (; lineCount <= MAX_LINES_PER_PAGE; ++lineCount)
						ReportBuilder.WriteLine();

					// Continue with the next page
					++pageCount;
					// Reset the line count
					lineCount = 1;
				}
			}

			if (ShowSummaryInfo)
				addTextSummaryInfo(lineCount, pageCount, docCount);
		}

		/// <summary>
		/// Writes a header of HEADER_LINE_COUNT (5) lines and returns that count so the caller can
		/// advance the page's line counter.
		/// </summary>
		private int addTextPageHeader(int pageCount)
		{
			ReportBuilder.WriteLine(SEPARATOR);
			ReportBuilder.Write(REPORT_ID);
			ReportBuilder.Write(string.Format("{0}", Strings.GetString("STR_RC_PAGENUMHEADER", pageCount)));
			ReportBuilder.WriteLine();
			ReportBuilder.Write(string.Format("{0} ", DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.ReportDate)));
			ReportBuilder.Write(string.Format("{0}    ", DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.ShortTime)));
			ReportBuilder.Write(Strings.GetString("STR_RC_LISTREPORTBYWITHTIMES", Session.User.DisplayName, 
				DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.ReportDate), DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.ReportTime)));
			ReportBuilder.WriteLine();
			ReportBuilder.WriteLine(Strings.GetString("STR_RC_QUERYTITLE", SearchTitle));
			ReportBuilder.WriteLine(SEPARATOR);

			// The lines that make up the header are the two separator lines, report id/page info,
			// date/time and the query title
			return HEADER_LINE_COUNT;
		}

		/// <summary>
		/// Without page headers the summary needs its own opening separator, which adds a fourth
		/// line to the three counted by REPORT_SUMMARY_LINE_COUNT.
		/// </summary>
		private int addTextReportSummary()
		{
			int reportSummaryLineCount = 0;
			if (!ShowPageHeaders)
			{
				ReportBuilder.WriteLine(SEPARATOR);
				++reportSummaryLineCount;
			}
			ReportBuilder.Write(Strings.GetString("STR_RC_REPORTSUMMARY"));
			ReportBuilder.WriteLine(" :");
			ReportBuilder.WriteLine(ReportSummaryText);
			ReportBuilder.WriteLine(SEPARATOR);

			// The lines that make up the report summary are the Report Heading, description, and  seperator line per file spec 
			reportSummaryLineCount += REPORT_SUMMARY_LINE_COUNT;
			return reportSummaryLineCount;
		}

		/// <summary>
		/// The summary block is four lines: separator, total, runtime and a closing separator with
		/// no line break.
		/// </summary>
		private void addTextSummaryInfo(int lineCount, int pageCount, int docCount)
		{
			bool linesAreWritten = false;

			// Check current page count against lines per page.  If summary info will fit, print it normally.  If not,
			// add lines till max lines for page reached, if show page headers, print them, then print summary info on
			// the next page
			if (lineCount + SUMMARY_INFO_LINE_COUNT > LinesPerPage)
			{
				for (; lineCount <= MAX_LINES_PER_PAGE; ++lineCount)
					ReportBuilder.WriteLine();

				// The header's closing separator takes the place of the summary's opening
				// separator, which is why that separator is skipped afterwards. The header repeats
				// pageCount; the page number is not advanced here.
				if (this.ShowPageHeaders)
				{
					addTextPageHeader(pageCount);
					linesAreWritten = true;
				}
			}

			if (!linesAreWritten)
				ReportBuilder.WriteLine(SEPARATOR);

			ReportBuilder.WriteLine(Strings.GetString("STR_RC_TOTALDOCUMENTSWITHCOUNT", docCount));
			TimeSpan elapsedTime = GetElapsedTime();
			ReportBuilder.WriteLine(Strings.GetString("STR_RC_PROCESSINGRUNTIME",
				elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds));
			ReportBuilder.Write(SEPARATOR);
		}

		/// <summary>
		/// Crerates an XML based report (xml file)
		/// </summary>
		private void createXmlReport()
		{
			Encoding enc;
			CoreDataSource dsConfig = DataSourceManager.Get(Session.DataSourceName);
			// The encoding named in the XML declaration follows the data source's Unicode setting.
			if (dsConfig.UseUnicode)
				enc = System.Text.Encoding.UTF8;
			else
				enc = System.Text.Encoding.Default;

			ReportBuilder.WriteLine(string.Format("<?xml version=\"1.0\" encoding=\"{0}\"?>", enc.WebName));
			ReportBuilder.WriteLine("<listreport>");

			if (this.ShowPageHeaders)
			{
				DateTimeFormat dateFormat = DateTimeFormat.ReportDate;
				DateTimeFormat timeFormat = DateTimeFormat.ReportTime;
				// Archived reports use short date and time formats in the header; reports that are
				// only returned use the report formats.
				if (ArchiveReportAfterCreation)
				{
					dateFormat = DateTimeFormat.ShortDate;
					timeFormat = DateTimeFormat.ShortTime;
				}

				ReportBuilder.WriteLine(string.Format(" <header date=\"{0}\" time=\"{1}\" loginuser=\"{2}\">", 
					DateTimeFormatUtility.ToString(StartDate, dateFormat),
					DateTimeFormatUtility.ToString(StartDate, timeFormat), this.Session.User.DisplayName));
				// Values are placed in CDATA without escaping, so any text that contains "]]>"
				// ends the CDATA section early.
				ReportBuilder.WriteLine(string.Format("  <title>{0}{1}{2}</title>", CDATA_BEGIN, this.SearchTitle, CDATA_END));
				ReportBuilder.WriteLine(" </header>");
			}

			if (this.ReportSummaryText.Length > 0)
				ReportBuilder.WriteLine(string.Format(" <summary>{0}{1}{2}</summary>", CDATA_BEGIN, this.ReportSummaryText, CDATA_END));

			ReportBuilder.WriteLine(string.Format(" <data linesperpage=\"{0}\">", LinesPerPage));

			int docCount = 0;
			foreach (string docInfo in _documentNames)
			{
				++docCount;
				// Line numbers start at 1 and run across the whole report; XML output is not split
				// into pages.
				ReportBuilder.WriteLine(string.Format("  <dataline line=\"{0}\">{1}{2}{3}</dataline>", docCount, CDATA_BEGIN, docInfo, CDATA_END));
			}

			ReportBuilder.WriteLine(" </data>");
			if (this.ShowSummaryInfo)
			{
				TimeSpan elapsedTime = GetElapsedTime();
				ReportBuilder.WriteLine(string.Format(" <footer total=\"{0}\" hours=\"{1}\" minutes=\"{2}\" seconds=\"{3}\"/>",
					docCount, elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds));
			}

			ReportBuilder.Write("</listreport>");
		}

		#region Report Helper Functions

		/// <summary>
		/// Private helper function to grab the document names, when a DocumentResults list is passed to the ListReport object.
		/// </summary>
		private void initializeDocumentNames()
		{
			// Keyword and document query security checks are turned off while names are gathered,
			// so names are read whatever the session's own rights.
			using (Session.Security.OverrideKeywordSecurityChecks())
			{
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					ISortableDocumentQuery docQuery = null;
					// Sometimes we must grab the document information through the document name collection method
					if (_docResults == null)
					{
						// With no results and no IDs, empty placeholders are set and no query is
						// run.
						if (_documentHandles == null || _documentHandles.Count == 0)
						{
							_docResults = new DocumentResults();
							_documentNames = new List<string>();
							return;
						}
						else
						{
							// Need to retrieve name ourselves
							DocumentQuery dq = new DocumentQuery(Session);
							// Each ID becomes a range of one ID, so the query returns exactly the
							// requested documents.
							foreach (long handle in _documentHandles)
								dq.AddIDRange(handle, handle);
							docQuery = dq;
						}
					}
					else
					{
						// Need to retrieve names ourselves by running a copy of the original query
						docQuery = _docResults.DocumentQuery.Clone() as ISortableDocumentQuery;
					}

					using (DocumentResults docResults = docQuery.Execute())
					{
						_documentNames = new List<string>();

						// Sometimes we will need to respect a document ordering that has been specified, regardless of whether the
						// input documents are from a document results or just a collection of document ids.
						if (_docResults == null)
						{
							// Create a total map of each document name to its ID, so that we can look up the document names given
							// the ordering of document IDs in the _documentHandles list.
							Dictionary<long, string> docIdToNames = new Dictionary<long, string>();
							foreach (Document doc in docResults)
							{
								string docName = null;
								// Duplicate rows for one ID keep the first name found.
								if (!docIdToNames.TryGetValue(doc.ID, out docName))
									docIdToNames.Add(doc.ID, doc.NameLocalized);
							}

							// Add the document names in the order specified by the combined document handles.
							foreach (long docId in _documentHandles)
							{
								string name = null;
								if (docIdToNames.TryGetValue(docId, out name))
									_documentNames.Add(name);
							}
						}
						else
						{
							// _docResults has an ordering already specified
							foreach (Document doc in docResults)
								_documentNames.Add(doc.NameLocalized);
						}
					}
				}
			}
		}

		/// <summary>
		/// Private helper function to store the report in the Meldanix.Core system.
		/// </summary>
		/// <returns>The long ID of the newly created report.</returns>
		private long storeReport()
		{
			Document reportDoc = archiveReport();
			reportDoc.Name = Strings.GetString("STR_RC_LISTREPORTBYWITHTIMES", this.Session.User.DisplayName, 
				DateTimeFormatUtility.ToString(this.StartDate, DateTimeFormat.ReportDate), DateTimeFormatUtility.ToString(this.StartDate, DateTimeFormat.ReportTime));
			// The name is set after the document is archived, and Save persists it.
			reportDoc.Save();

			return reportDoc.ID;
		}
		#endregion

		/// <summary>
		/// Override of Dispose function that disposes of both the generated document results as well
		/// as the List report object itself.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			//PERF: We want to release the wise doc properties of the document results that was created to generate the report
			if (!_isDisposed)
			{
				// When disposal of the results is suppressed, or no results are set, only the
				// report itself is cleaned up.
				if (disposing)
				{
					if (_docResults != null && !_suppressDisposeDocResults)
						_docResults.Dispose();
					this.cleanupReport();
				}
				_isDisposed = true;
				base.Dispose(disposing);
			}
		}
	}
}
