/*
 * Builds a plain-text report of external text search hits and stores it as a new document of
 * system document type 4. CreateReport first writes every hit line into a scratch temp file,
 * grouped under document-name headings. formatFinalFile then copies it into a second temp file,
 * split into form-feed separated pages that each start with a header. archiveReport stores that
 * file with an optional Description keyword and renames the document. initReport must run before
 * the copy because it sets the page height, report time, hit counts and job number that headers
 * print, and cleanUpReport resets all of this after every attempt.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Text
{
    public class TextSearchReport : ICoreSessionState
    {
		public TextSearchReport(Session session)
		{
			_session = session;
		}

		/// <summary>
		/// Create a behind-the-scenes text search report document.
		/// </summary>
		/// <param name="results">External text query result object to create report from.</param>
		/// <param name="reportDescription">Name of the originating search.</param>
		/// <returns>Document entity representing the text search report document.</returns>
		public Document CreateReport(ExternalTextQueryResults results, string reportDescription)
		{
			Document document = null;

			try
			{
                Guard.VerifyArgumentNotNull(results, "results");
				_results = results;

                Guard.VerifyArgumentNotNull(_session, "Session");

                _textSearchReportDocType = ((DataObjectListBase<DocumentType>)DocumentType.GetDocumentTypes(this._session.DataSourceName)).Find(SYS_TEXT_SEARCH_REPORTS_DOCTYPEID);
                Guard.VerifyArgumentNotNull(_textSearchReportDocType, "SYS Search Reports DocumentType");

				initReport();
				openFile();

				// Each item yields its line indented two spaces, with CR and LF removed, followed
				// by a blank line. A document-name line is written only when the document ID
				// differs from the previous item's, so hits are grouped only when results arrive
				// with each document's items together.
				using (StreamWriter outputStream = new StreamWriter(_tempScratchFile.GetStream(false), Encoding.Default))
				{
					long nCurrentDocId = 0;

					while (results.MoveNext())
					{
						ExternalTextQueryItem item = results.Current as ExternalTextQueryItem;

						if (nCurrentDocId != item.Document.ID)
						{
							nCurrentDocId = item.Document.ID;
							outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_REPDOCNAME", new object[] { item.Document.Name }));
						}

						string strLine = item.LineText.Replace("\r", "");

						strLine = strLine.Replace("\n", "");
						outputStream.WriteLine("  " + strLine);
						outputStream.WriteLine();
					}
				}

				// Runs after the scratch writer's using block has closed, which flushes its
				// content to the scratch file before it is read back.
				formatFinalFile();

				using (Stream reportStream = _tempReportFile.GetStream(false))
				{
					PageData pageData = new PageData(reportStream, "RPT");
					KeywordList keywords = new KeywordList();

					// A null or empty description produces no keyword at all.
					if (!string.IsNullOrEmpty(reportDescription))
					{
						KeywordType descriptionKeywordType =
							KeywordType.GetSystemKeywordType(_session.DataSourceName, Keywords.SystemKeywordTypes.Description);
						Guard.VerifyArgumentNotNull(descriptionKeywordType, "Description KeywordType");

						Keyword descriptionKeyword =
							descriptionKeywordType.CreateKeyword(_session) as Keyword;
						descriptionKeyword.SetValue(reportDescription);
						keywords.Add(descriptionKeyword);
					}

					document = archiveReport(keywords, pageData, reportDescription);
                }
			}
			catch (Exception ex)
			{
				// Any failure, including a guard failure, is rethrown wrapped in a general
				// Exception; the finally block still disposes the temp files and resets counters.
				throw new Exception("Failed to create TextSearchReport.", ex);
			}
			finally
			{
				cleanUpReport();
			}
			return document;
		}

		private Document archiveReport(KeywordList keywords, PageData pageData, string reportDescription)
		{
			Document document = null;
			try
			{
				//Store the temp file as pagedata as a new document to OnBase
				DocumentStorageProperties props = new DocumentStorageProperties();
				props.DocumentProperties.DocumentType = _textSearchReportDocType;
				props.SystemProperties.FileType = _textSearchReportDocType.FileType;
				props.KeywordProperties.Keywords = keywords;

				StorageProvider provider = new StorageProvider(_session);

				// The privilege-check override is scoped by the using to the store call alone.
				using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
					document = provider.StoreNewDocument(pageData, props);

				// The name joins description, document type name, user display name, search string
				// and report time with " - ". A null description concatenates as empty, so the
				// name then begins with " - ".
				string sDocTypeName = ((DataObjectListBase<DocumentType>)DocumentType.GetDocumentTypes(_session.DataSourceName)).Find(SYS_TEXT_SEARCH_REPORTS_DOCTYPEID).Name;
				string outputName = reportDescription + SPACE_DASH_SPACE + sDocTypeName + SPACE_DASH_SPACE + _session.User.DisplayName +
					SPACE_DASH_SPACE + _results.SearchString + SPACE_DASH_SPACE +
					DateTimeFormatUtility.ToString(_reportTime, DateTimeFormat.Default);

				document.Name = outputName;
				document.Save();
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to archive text search report.", ex);
			}

			return document;
		}

		/// <summary>
		/// Restores counters and page position to their starting values and disposes both temp
		/// files, so the instance can build another report; the next CreateReport re-runs
		/// initReport to reload page height and results.
		/// </summary>
		private void cleanUpReport()
		{
			_pageHeight = 0;
			_currentPage = 1;
			_lineInPage = 1;
			_documentsSearched = 0;
			_totalDocumentHits = 0;
			_totalHits = 0;

			if (_tempScratchFile != null)
			{
				_tempScratchFile.Dispose();
				_tempScratchFile = null;
			}

			if (_tempReportFile != null)
			{
				_tempReportFile.Dispose();
				_tempReportFile = null;
			}

			_results = null;
		}

		#region init

		private void initReport()
		{
			try
			{
				DocumentTypeProperties docType = DocumentTypeProperties.GetDocumentTypeProperties(_textSearchReportDocType);
				// Page height, in lines, comes from the report document type's LinesPerPage.
				_pageHeight = docType.LinesPerPage;
				_reportTime = DataSource.GetDataSourceTime(_session.DataSourceName);
				_results.GetAllHits(out _documentsSearched, out _totalDocumentHits, out _totalHits);

				// The job number printed in each header is a newly generated key.
				_jobID = KeyGenerator.GenerateLegacyKey(_session.DataSourceName, LegacyKeys.AutoIndexJob);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to initialize external text search report.", ex);
			}
		}

		private void openFile()
		{
			try
			{
				TempFileStorage tempStorage = CoreUtility.GetTempFileStorage(_session);
				_tempScratchFile = tempStorage.CreateNewTempFile();
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to open temporary file to output report results.", ex);
			}
		}

		private void formatFinalFile()
		{
			try
			{
				TempFileStorage tempStorage = CoreUtility.GetTempFileStorage(_session);
				_tempReportFile = tempStorage.CreateNewTempFile();

				using (StreamWriter outputStream = new StreamWriter(_tempReportFile.GetStream(false), Encoding.Default))
				{
					using (StreamReader inputStream = new StreamReader(_tempScratchFile.GetStream(false), Encoding.Default))
					{
						writeHeader(outputStream);

						string inputString = null;

						// A new page begins once _lineInPage reaches pageHeight - 1. With a height
						// of 60, the header leaves _lineInPage at 9, so lines go out at 9 through
						// 58, giving 50 body lines per page. A height of 10 or less puts every
						// line on its own page.
						while ((inputString = inputStream.ReadLine()) != null)
						{
							if (_lineInPage + 1 >= _pageHeight)
							{
								++_currentPage;
								outputStream.Write("\f");
								outputStream.Flush();
								writeHeader(outputStream);
							}

							outputStream.WriteLine(inputString);
							++_lineInPage;
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to write final text search report file to temporary file.", ex);
			}
		}

		/// <summary>
		/// The header prints separators, report ID with page number, title with date and time, user
		/// and workstation, searcher, job status, document and hit counts, and the search string.
		/// </summary>
		private void writeHeader(StreamWriter outputStream)
		{
            outputStream.WriteLine(SEPARATOR);

            outputStream.WriteLine(string.Format("{0} {1}",
                REPORT_ID,
                Meldanix.Localization.Strings.GetString("STR_RC_PAGENUMHEADER", _currentPage)));

            outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_EXTSEARCHREPTITLE",
				DateTimeFormatUtility.ToString(_reportTime, DateTimeFormat.LongDate),
				DateTimeFormatUtility.ToString(_reportTime, DateTimeFormat.TimeSpaceShortNoSeconds)));
				
			outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_RH_REPORTUSER", _session.User.DisplayName, _session.Workstation.Name));
			outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_SEARCHBY", _session.User.DisplayName));
            outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_JOBNUMSTATUS", _jobID, Meldanix.Localization.Strings.GetString("STR_RC_COMPLETE", new object[0])));
            outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_DOCSEARCHOCCUR", _documentsSearched,
                _totalHits));
			outputStream.WriteLine(Meldanix.Localization.Strings.GetString("STR_RC_SEARCHFOR", _results.SearchString));
			outputStream.WriteLine(SEPARATOR);

			// Equals the nine lines written above; changing the header's line count without
			// updating this shifts every page break.
			_lineInPage = 9;
		}

		#endregion init

		#region Fields

		#region ICoreSessionState member

		/// <summary>
		/// The setter uses an as cast, so a non-Session value leaves the session null, and
		/// CreateReport then fails its session guard.
		/// </summary>
		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		#endregion ICoreSessionState member

		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}

		#endregion Fields

		/// <summary>
		/// Page position while paginating; cleanUpReport restores both values to 1.
		/// </summary>
		private long _currentPage = 1;
		private long _lineInPage = 1;

		private long _pageHeight = 0;
		private long _jobID = 0;
		private long _documentsSearched = 0;
		private long _totalDocumentHits = 0;
		private long _totalHits = 0;
		private ExternalTextQueryResults _results = null;

		private TempFileStorage.TempFile _tempScratchFile = null;
		private TempFileStorage.TempFile _tempReportFile = null;
        private Session _session = null;
		private DocumentType _textSearchReportDocType = null;
		private DateTime _reportTime;

        private const long SYS_TEXT_SEARCH_REPORTS_DOCTYPEID = 4;
        private const string SEPARATOR = "----------------------------------------------------------------------------------------------------";
        private const string REPORT_ID = "SRCRPT004";
		private const string SPACE_DASH_SPACE = " - ";
	}
}
