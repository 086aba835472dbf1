namespace Meldanix.Workflow.Core.UnityLifeCycles
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	using Meldanix.Common;
	using Meldanix.Common.Core;
	using static Meldanix.Common.TempFileStorage;
	using Meldanix.Core;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Localization;
	using Meldanix.Logging.Strings;
	using Meldanix.Types;
	using Meldanix.Unity;
	using Meldanix.Unity.Scripts.Engine.Core;
	using Meldanix.Workflow.Core.WorkItemQuery.Results;
	using Meldanix.Workflow.Providers;
	using Meldanix.Workflow.Shared;
	using Guard = Meldanix.Workflow.Shared.Guard;
	using Document = Meldanix.Core.Document;
	using DocumentType = Meldanix.Core.DocumentType;
	using FileType = Meldanix.Core.FileType;
	using PageData = Meldanix.Core.PageData;
	using Role = Meldanix.Core.Role;
	using User = Meldanix.Core.User;
	using UserGroup = Meldanix.Core.UserGroup;

	/// <summary>
	/// Helper class that creates a list report of user inbox, queues, or related items
	/// </summary>
	public class WorkItemListReport : IDisposable
	{
		private const long SYS_LIST_CONTENTS_REPORTS_DOCTYPEID = 55L;
		private const int MAX_LINES_PER_PAGE = 66;
		private const int HEADER_LINE_COUNT = 5;
		private const int REPORT_SUMMARY_LINE_COUNT = 3;
		private const int SUMMARY_INFO_LINE_COUNT = 4;
		private const int MIN_LINES_PER_PAGE = 9;
		private const string SEPARATOR = "----------------------------------------------------------------------------------------------------";
		private const string REPORT_ID = "LSTRPT055";
		private const string CDATA_BEGIN = @"<![CDATA[";
		private const string CDATA_END = @"]]>";

		/// <summary>
		/// The Session object for this user
		/// </summary>
		private Session _session;

		/// <summary>
		/// Does this report get archived after it is created
		/// </summary>
		private bool _archiveReport;

		/// <summary>
		/// ID of the ListContents document
		/// </summary>
		private long _generatedDocID;

		/// <summary>
		/// Query Results
		/// </summary>
		private IWorkItemResultsImpl _results;

		/// <summary>
		/// Report Format
		/// </summary>
		private WFReportFormat _fileFormat = WFReportFormat.Text;

		/// <summary>
		/// Lines per PAge to use for the report
		/// </summary>
		private int _linesPerPage = MAX_LINES_PER_PAGE;

		/// <summary>
		/// Should we show page headers
		/// </summary>
		private bool _showPageHeaders = true;

		/// <summary>
		/// Should we show summary info at the end of the report
		/// </summary>
		private bool _showSummaryInfo = true;

		/// <summary>
		/// Title for the search
		/// </summary>
		private string _searchTitle = string.Empty;

		/// <summary>
		/// Summary information about the search
		/// </summary>
		private string _reportSummaryText = string.Empty;

		/// <summary>
		/// Source of the report
		/// </summary>
		private ReportSource _source = ReportSource.Inbox;

		/// <summary>
		/// Should we show queue information
		/// </summary>
		private bool _showQueues;

		/// <summary>
		/// QueueID
		/// </summary>
		private long _queueID;

		/// <summary>
		/// Current line count
		/// </summary>
		private int _lineCount = 1;

		/// <summary>
		/// current page count
		/// </summary>
		private int _pageCount = 1;

		/// <summary>
		/// Load balance queue
		/// </summary>
		private IQueue _queue;

		/// <summary>
		/// the work item list ElementList
		/// </summary>
		private ElementList _workItemElemList;

		/// <summary>
		/// start time
		/// </summary>
		private DateTime _startDate;

		/// <summary>
		/// document count
		/// </summary>
		private long _docCount;

		private readonly IQueueProvider _queueProvider;

		/// <summary>
		/// A bool indicating whether or not this frame has been disposed.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Construct a List Report object
		/// </summary>
		/// <param name="session">user session</param>
		/// <param name="workItemList">The elemnt list work item for the report</param>
		/// <param name="source">Source of the report data</param>
		/// <param name="queueID">Queue to use in query</param>
		public WorkItemListReport(Session session, ElementList workItemList, ReportSource source, long queueID)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItemList);
			Guard.DoNotVerify(queueID);

			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_session = session;
			_startDate = DataSource.GetDataSourceTime(session.DataSourceName);
			_workItemElemList = workItemList;
			_source = source;
			_queueID = queueID;

			if (_source == ReportSource.LBAdmin)
			{
				_queue = _queueProvider.GetQueue(_session.DataSourceName, queueID);
			}
		}

		#region IDisposable

		#region Finalizer

		#if DEBUG

		/// <summary>
		/// In DEBUG, override the finalizer to log a warning. This will help catch any forgotten calls to Dispose.
		/// </summary>
		~WorkItemListReport()
		{
			EtwStrings.Logger.WriteWarning(EtwStrings.DisposableFinalizerCalled, GetType().FullName);
		}

		#endif

		#endregion

		#region Private methods

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="WorkItemListReport" /> is reclaimed by garbage collection.
		/// </summary>
		/// <param name="disposing">If <b>true</b>, the object is being explicitly disposed.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					//Do things that can only be done if called explicitly

					if (_results != null) _results.Dispose();
				}
				_isDisposed = true;
			}
		}

		#endregion

		#region Public Dispose method

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="WorkItemListReport" /> is reclaimed by garbage collection.
		/// </summary>
		/// <seealso cref="Dispose(Boolean)" />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#endregion

		#region WF Report Format

		/// <summary>
		/// Different report formats that are currently available
		/// </summary>
		public enum WFReportFormat : long
		{
			/// <summary>
			/// text file
			/// </summary>
			Text = 1,

			/// <summary>
			/// xml file
			/// </summary>
			Xml = 2
		}

		#endregion

		#region Report Source

		/// <summary>
		/// Different sources for the report
		/// </summary>
		public enum ReportSource : long
		{
			/// <summary>
			/// ClientInbox
			/// </summary>
			Inbox = 1,

			/// <summary>
			/// LBAdmin
			/// </summary>
			LBAdmin = 2,

			/// <summary>
			/// Related
			/// </summary>
			Related = 3,
		}

		#endregion

		#region Properties

		/// <summary>
		/// Format for the report (text or xml)
		/// </summary>
		public WFReportFormat ContentType
		{
			get { return _fileFormat; }
			set { _fileFormat = value; }
		}

		/// <summary>
		/// Gets / Sets boolean indicating whether or not to archive the report
		/// </summary>
		public bool ArchiveReportAfterCreation
		{
			get { return _archiveReport; }
			set { _archiveReport = value; }
		}

		/// <summary>
		/// Lines per page for paging
		/// </summary>
		public int LinesPerPage
		{
			get { return _linesPerPage; }

			set
			{
				_linesPerPage = value;
				if (_linesPerPage < MIN_LINES_PER_PAGE)
				{
					_linesPerPage = MIN_LINES_PER_PAGE;
				}
				if (_linesPerPage > MAX_LINES_PER_PAGE)
				{
					_linesPerPage = MAX_LINES_PER_PAGE;
				}
			}
		}

		/// <summary>
		/// Do we show the headers on each page
		/// </summary>
		public bool ShowPageHeaders
		{
			get { return _showPageHeaders; }
			set { _showPageHeaders = value; }
		}

		/// <summary>
		/// The title (search name or what the token was for whom this report is providing). This is used to generate the title of the report.
		/// </summary>
		public string SearchTitle
		{
			get { return _searchTitle; }
			set { _searchTitle = value; }
		}

		/// <summary>
		/// Text that summarizes the report
		/// </summary>
		public string ReportSummaryText
		{
			get { return _reportSummaryText; }
			set { _reportSummaryText = value; }
		}

		/// <summary>
		/// Do we show summary info
		/// </summary>
		public bool ShowSummaryInfo
		{
			get { return _showSummaryInfo; }
			set { _showSummaryInfo = value; }
		}

		/// <summary>
		/// Do we show queue info in the report
		/// </summary>
		public bool ShowQueues
		{
			get { return _showQueues; }
			set { _showQueues = value; }
		}

		/// <summary>
		/// Get the Document ID of the document that was generated (used when ArchiveReportAfterCreation is set to true)
		/// </summary>
		public long GeneratedDocumentID
		{
			get { return _generatedDocID; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Generate the report information
		/// </summary>
		/// <returns>The report contents</returns>
		public string GenerateReport()
		{
			string reportData = null;

			_startDate = DataSource.GetDataSourceTime(_session.DataSourceName);
			if (ContentType == WFReportFormat.Text)
			{
				if (_source == ReportSource.LBAdmin)
				{
					reportData = createTextReportForLBAdmin();
				}
				else
				{
					reportData = createTextReport();
				}
			}
			else
			{
				reportData = createXmlReport(_startDate);
			}

			if (ArchiveReportAfterCreation)
			{
				_generatedDocID = storeReport(reportData, _startDate);
			}

			return reportData;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Create the text report
		/// </summary>
		/// <returns>The report Text</returns>
		/// <exception cref="Meldanix.Errors.MeldanixException">will be thrown when error occurred</exception>
		private string createTextReport()
		{
			var reportBuilder = new StringBuilder(1024);
			_lineCount = 1;
			_pageCount = 1;
			_docCount = 0;
			bool reportSummaryWasPrinted = false;

			if (ShowPageHeaders && _lineCount == 1)
			{
				_lineCount += addTextPageHeader(reportBuilder);
			}

			if (ReportSummaryText.Length > 0 && _pageCount == 1 && !reportSummaryWasPrinted)
			{
				_lineCount += addTextReportSummary(reportBuilder);
				reportSummaryWasPrinted = true;
			}
			long lastQueueID = 0;
			foreach (Element aElem in _workItemElemList)
			{
				long aColumnValue = 0;
				if (aElem.ContainsProperty(CoreProperty.QueueID))
				{
					aColumnValue = Convert.ToInt64(aElem[CoreProperty.QueueID]);
				}

				if (aColumnValue != 0 && aColumnValue != lastQueueID)
				{
					//add queue info
					if (ShowQueues)
					{
						addQueueInfoToTextReport(reportBuilder, aColumnValue, lastQueueID == 0);
					}
					lastQueueID = aColumnValue;
				}

				_docCount++;
				string columnValue = string.Empty;
				if (aElem.ContainsProperty(CoreProperty.Name))
				{
					columnValue = Convert.ToString(aElem[CoreProperty.Name]);
				}

				AddOneLineStringToTextReport(reportBuilder, columnValue);
				if (_lineCount > LinesPerPage)
				{
					while (_lineCount <= MAX_LINES_PER_PAGE)
					{
						reportBuilder.Append("\n");
						_lineCount++;
					}
					_pageCount++;
					_lineCount = 1;
				}
			}

			if (ShowSummaryInfo)
			{
				addTextSummaryInfo(reportBuilder);
			}

			return reportBuilder.ToString();				
		}

		/// <summary>
		/// Create the text report for the LBAdmin Client
		/// </summary>
		/// <returns>The report Text</returns>
		/// <exception cref="Meldanix.Errors.MeldanixException">will be thrown when error occurred</exception>
		private string createTextReportForLBAdmin()
		{
			var reportBuilder = new StringBuilder(1024);

			if (_queue == null)
			{
				return reportBuilder.ToString();
			}

			_docCount = 0;
			bool reportSummaryWasPrinted = false;

			if (ShowPageHeaders && _lineCount == 1)
			{
				_lineCount += addTextPageHeader(reportBuilder);
			}

			if (ReportSummaryText.Length > 0 && _pageCount == 1 && !reportSummaryWasPrinted)
			{
				_lineCount += addTextReportSummary(reportBuilder);
				reportSummaryWasPrinted = true;
			}

			var idNameDictionary = new Dictionary<long, ElementList>();

			foreach (Element aElem in _workItemElemList)
			{
				if (aElem.ContainsProperty(CoreProperty.Assignees))
				{
					var aElemList = (ElementList)aElem.GetProperty(CoreProperty.Assignees);
					if (aElemList.Count == 0)
					{
						if (!idNameDictionary.ContainsKey(0))
						{
							idNameDictionary[0] = new ElementList();
						}
						idNameDictionary[0].Add(aElem);
					}
					else
					{
						foreach (Element aAssignee in aElemList)
						{
							var id = Convert.ToInt64(aAssignee[CoreProperty.ID]);
							if (!idNameDictionary.ContainsKey(id))
							{
								idNameDictionary[id] = new ElementList();
							}
							idNameDictionary[id].Add(aElem);
						}
					}
				}
			}

			var firstMember = true;

			foreach (var memberID in idNameDictionary.Keys)
			{
				//add member info
				addLBMemberInfoToTextReport(reportBuilder, memberID, firstMember);
				firstMember = false;

				foreach (Element aElem in idNameDictionary[memberID])
				{
					_docCount++;
					string columnValue = string.Empty;
					if (aElem.ContainsProperty(CoreProperty.Name))
					{
						columnValue = Convert.ToString(aElem[CoreProperty.Name]);
					}

					AddOneLineStringToTextReport(reportBuilder, columnValue);
					if (_lineCount > LinesPerPage)
					{
						while (_lineCount <= MAX_LINES_PER_PAGE)
						{
							reportBuilder.Append("\n");
							_lineCount++;
						}
						_pageCount++;
						_lineCount = 1;
					}
				}
			}

			if (ShowSummaryInfo)
			{
				addTextSummaryInfo(reportBuilder);
			}

			return reportBuilder.ToString();
		}

		/// <summary>
		/// Generate our text report for page headers
		/// </summary>
		/// <param name="reportBuilder">StringBuilder containing the report</param>
		/// <returns>The number of lines that were used</returns>
		private int addTextPageHeader(StringBuilder reportBuilder)
		{
			Guard.DoNotVerify(reportBuilder);

			reportBuilder.Append(SEPARATOR);
			reportBuilder.Append("\n");
			reportBuilder.Append(REPORT_ID);
			reportBuilder.AppendFormat("{0}", Strings.GetString("STR_RC_PAGENUMHEADER", _pageCount));
			reportBuilder.Append("\n");
			reportBuilder.AppendFormat("{0} ", DateTimeFormatUtility.ToString(this._startDate, DateTimeFormat.CalendarSeparatorUniversal));
			reportBuilder.AppendFormat("{0}    ", DateTimeFormatUtility.ToString(this._startDate, DateTimeFormat.TimeSeparatorNoSecondsHoursOptional));
			reportBuilder.Append(Strings.GetString("STR_RC_LISTREPORTBYWITHTIMES", _session.User.DisplayName, DateTimeFormatUtility.ToString(this._startDate, DateTimeFormat.CalendarSeparatorUniversal), DateTimeFormatUtility.ToString(this._startDate, DateTimeFormat.DetailedTimeSeparatorNoUTC)));
			reportBuilder.Append("\n");
			reportBuilder.Append(SEPARATOR);
			reportBuilder.Append("\n");

			return HEADER_LINE_COUNT;
		}

		/// <summary>
		/// returns the number of lines of the summary that are added, does not add it while paging
		/// </summary>
		/// <returns>number of lines</returns>
		private int addTextReportSummary(StringBuilder reportBuilder)
		{
			Guard.DoNotVerify(reportBuilder);

			var count = 0;
			if (!ShowPageHeaders)
			{
				reportBuilder.Append(SEPARATOR);
				reportBuilder.Append("\n");
				count++;
			}
			reportBuilder.Append(Strings.GetString("STR_RC_REPORTSUMMARY"));
			reportBuilder.Append(" :");
			reportBuilder.Append("\n");
			reportBuilder.Append(ReportSummaryText);
			reportBuilder.Append("\n");
			reportBuilder.Append(SEPARATOR);
			reportBuilder.Append("\n");
			count += REPORT_SUMMARY_LINE_COUNT;

			return count;
		}

		/// <summary>
		/// Add the summary information to the report
		/// </summary>
		/// <param name="reportBuilder">The report created so far</param>
		private void addTextSummaryInfo(StringBuilder reportBuilder)
		{
			Guard.DoNotVerify(reportBuilder);

			var needNewHeader = false;

			//See if we need to add new lines "\n" so that this summary string will print on the next page
			if ((_lineCount + SUMMARY_INFO_LINE_COUNT) > LinesPerPage)
			{
				while (_lineCount <= MAX_LINES_PER_PAGE)
				{
					reportBuilder.Append("\n");
					_lineCount++;
				}

				//add blank page headers
				if (ShowPageHeaders)
				{
					addTextPageHeader(reportBuilder);
					needNewHeader = true;
				}
			}

			if (!needNewHeader)
			{
				reportBuilder.Append(SEPARATOR);
				reportBuilder.Append("\n");
			}

			reportBuilder.Append(Strings.GetString("STR_RC_TOTALITEMSWITHCOUNT", _docCount));
			reportBuilder.Append("\n");

			var hoursPassed = 0;
			var minutesPassed = 0;
			var secondsPassed = 0;

			getTimeValue(_startDate, out hoursPassed, out minutesPassed, out secondsPassed);
			reportBuilder.Append(Strings.GetString("STR_RC_PROCESSINGRUNTIME", hoursPassed, minutesPassed, secondsPassed));
			reportBuilder.Append("\n");
			reportBuilder.Append(SEPARATOR);
		}

		/// <summary>
		/// Add information about the queue to the report if that information changes 
		/// </summary>
		/// <param name="reportBuilder">The report created so far</param>
		/// <param name="queueID">ID of the queue</param>
		/// <param name="firstQueue">indicates whether the queue is the first one in the query result set</param>
		/// <returns>a bool indicating whether or not the queue was found and added to the report</returns>
		private bool addQueueInfoToTextReport(StringBuilder reportBuilder, long queueID, bool firstQueue)
		{
			Guard.DoNotVerify(reportBuilder);
			Guard.DoNotVerify(queueID);

			if (queueID == 0)
			{
				//possibly un-assigned queue..
				return false;
			}

			var aQueue = _queueProvider.GetQueue(_session.DataSourceName, queueID);
			if(aQueue == null)
			{
				return false;
			}

			if (!ShowPageHeaders || !firstQueue)
			{
				AddOneLineStringToTextReport(reportBuilder, SEPARATOR);
			}
			if (firstQueue) AddOneLineStringToTextReport(reportBuilder, aQueue.LifeCycle.NameLocalized); // Queues belong to lifecycle.  Lifecycle name is first.
			AddOneLineStringToTextReport(reportBuilder, aQueue.NameLocalized);

			return true;
		}

		/// <summary>
		/// Add information about the assignee to the report if that information changes
		/// </summary>
		/// <param name="reportBuilder">The report created so far</param>
		/// <param name="assigneeID">ID of the assignee</param>
		/// <param name="firstMember">Is the member the first in the members list</param>
		/// <returns>a bool indicating whether or not the member was found and added to the report</returns>
		private bool addLBMemberInfoToTextReport(StringBuilder reportBuilder, long assigneeID, bool firstMember)
		{
			Guard.DoNotVerify(reportBuilder);
			Guard.DoNotVerify(assigneeID);

			if (!ShowPageHeaders || !firstMember)
			{
				AddOneLineStringToTextReport(reportBuilder, SEPARATOR);
			}

			if (firstMember) AddOneLineStringToTextReport(reportBuilder, _queue.NameLocalized);

			string memberInfo = Strings.GetString("STR_RC_INVALID_LOAD_BALANCE_TYPE");

			if (assigneeID == 0)
			{
				memberInfo = Strings.GetString("STR_RC_UNASSIGNED");
			}
			else
			{
				switch (_queue.LoadBalanceMemberType)
				{
					case Workflow.LoadBalancer.LoadBalanceMemberType.User:
						var user = User.FromID(_session.DataSourceName, assigneeID);
						if (user == null)
						{
							memberInfo = Strings.GetString("STR_RC_INVALID_XXX", Strings.GetString("STR_RC_USER"), assigneeID);
						}
						else
						{
							memberInfo = user.Name;
						}
						break;
					case Workflow.LoadBalancer.LoadBalanceMemberType.UserGroup:
						var userGroup = UserGroup.GetUserGroups(_session.DataSourceName).Find(assigneeID);
						if (userGroup == null)
						{
							memberInfo = Strings.GetString("STR_RC_INVALID_XXX", Strings.GetString("STR_RC_USERGROUP"), assigneeID);
						}
						else
						{
							memberInfo = userGroup.Name;
						}
						break;
					case Workflow.LoadBalancer.LoadBalanceMemberType.Role:
						var role = Role.FromID(_session.DataSourceName, assigneeID);
						if (role == null)
						{
							memberInfo = Strings.GetString("STR_RC_INVALID_XXX", Strings.GetString("STR_RC_ROLE"), assigneeID);
						}
						else
						{
							memberInfo = role.Name;
						}
						break;
				}
			}
			AddOneLineStringToTextReport(reportBuilder, memberInfo);

			return true;
		}

		/// <summary>
		/// Add a single line of text to the report.
		/// </summary>
		/// <param name="reportBuilder">The report created so far</param>
		/// <param name="strLine">the text that we are adding to the report</param>
		/// <returns>a bool indicating whether or not the data was added to the report</returns>
		private bool AddOneLineStringToTextReport(StringBuilder reportBuilder, string strLine)
		{
			Guard.DoNotVerify(reportBuilder);
			Guard.DoNotVerify(strLine);

			if (_lineCount == 1 && ShowPageHeaders)
			{
				_lineCount += addTextPageHeader(reportBuilder);
				reportBuilder.Append(strLine);
				reportBuilder.Append("\n");
				_lineCount++;
			}
			else
			{
				if (_lineCount < LinesPerPage)
				{
					reportBuilder.Append(strLine);
					reportBuilder.Append("\n");
					_lineCount++;
				}
				else
				{
					reportBuilder.Append(strLine);
					reportBuilder.Append("\n");
					_lineCount++;
					//increase our lineCount to maximum so that we can reset the page.
					while (_lineCount <= MAX_LINES_PER_PAGE)
					{
						reportBuilder.Append("\n");
						_lineCount++;
					}
					//reset the linecount and increase the page count.
					_pageCount++;
					_lineCount = 1;
				}
			}
			return true;
		}

		/// <summary>
		/// Create the xml report
		/// </summary>
		/// <param name="startDate">time to use as the start time</param>
		/// <returns>the xml report</returns>
		private string createXmlReport(DateTime startDate)
		{
			var reportBuilder = new StringBuilder(1024);

			var encoding = DataSourceManager.Get(_session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default;

			reportBuilder.AppendFormat(@"<?xml version=""1.0"" encoding=""{0}""?>" + "\n", encoding.WebName);
			reportBuilder.Append(@"<listreport>" + "\n");

			if (ShowPageHeaders)
			{
				if (ArchiveReportAfterCreation)
				{
					reportBuilder.AppendFormat(@" <header date=""{0}"" time=""{1}"" loginuser=""{2}"">" + "\n",
						DateTimeFormatUtility.ToString(startDate, DateTimeFormat.CalendarUniversal),
						DateTimeFormatUtility.ToString(startDate, DateTimeFormat.TimeSeparatorNoSecondsHoursOptional),
						_session.User.DisplayName);
				}
				else
				{
					reportBuilder.AppendFormat(@" <header date=""{0}"" time=""{1}"" loginuser=""{2}"">" + "\n",
						DateTimeFormatUtility.ToString(startDate, DateTimeFormat.CalendarSeparatorUniversal),
						DateTimeFormatUtility.ToString(startDate, DateTimeFormat.DetailedTimeSeparatorNoUTC),
						_session.User.DisplayName);
				}
				reportBuilder.AppendFormat(@"  <title>{0}{1}{2}</title>" + "\n", CDATA_BEGIN, SearchTitle, CDATA_END);
				reportBuilder.Append(@" </header>" + "\n");
			}

			if (ReportSummaryText.Length > 0)
			{
				reportBuilder.AppendFormat(@" <summary>{0}{1}{2}</summary>" + "\n", CDATA_BEGIN, ReportSummaryText, CDATA_END);
			}

			reportBuilder.AppendFormat(@" <data linesperpage=""{0}"">" + "\n", LinesPerPage);
			var lineCount = 0;
			foreach (Element aElem in _workItemElemList)
			{
				lineCount++;
				string columnValue = string.Empty;
				if (aElem.ContainsProperty(CoreProperty.Name))
				{
					columnValue = Convert.ToString(aElem[CoreProperty.Name]);
				}

				reportBuilder.AppendFormat(@"  <dataline line=""{0}"">{1}{2}{3}</dataline>" + "\n", lineCount, CDATA_BEGIN, columnValue, CDATA_END);
			}

			reportBuilder.Append(@" </data>" + "\n");

			if (ShowSummaryInfo)
			{
				var hoursPassed = 0;
				var minutesPassed = 0;
				var secondsPassed = 0;

				getTimeValue(startDate, out hoursPassed, out minutesPassed, out secondsPassed);
				reportBuilder.AppendFormat(@" <footer total=""{0}"" hours=""{1}"" minutes=""{2}"" seconds=""{3}""/>" + "\n", lineCount,
									hoursPassed, minutesPassed, secondsPassed);
			}

			reportBuilder.Append(@"</listreport>");
			return reportBuilder.ToString();
		}

		/// <summary>
		/// returns the hours minutes and seconds that occurred this day
		/// </summary>
		/// <param name="startDate">Start time</param>
		/// <param name="hoursPassed">Passed Hours</param>
		/// <param name="minutesPassed">Passed Minutes</param>
		/// <param name="secondsPassed">Passed Seconds</param>
		private void getTimeValue(DateTime startDate, out int hoursPassed, out int minutesPassed, out int secondsPassed)
		{
			var endTime = DataSource.GetDataSourceTime(_session.DataSourceName);
			hoursPassed = endTime.Hour - startDate.Hour;
			minutesPassed = endTime.Minute - startDate.Minute;
			secondsPassed = endTime.Second - startDate.Second;
			if (hoursPassed == 0 && minutesPassed == 0 && secondsPassed == 0)
			{
				secondsPassed = 1;
			}
		}

		/// <summary>
		/// Store the report to a document
		/// </summary>
		/// <param name="reportData">Report to store</param>
		/// <param name="startDate">time of when the report was started</param>
		/// <returns>The Document ID of the stored report</returns>
		/// <exception cref="Meldanix.Errors.MeldanixException">will be thrown when error occurred</exception>
		private long storeReport(string reportData, DateTime startDate)
		{
			Guard.DoNotVerify(reportData);

			var docProperties = new DocumentStorageProperties();

			var fileExtension = (string)null;
			if (ContentType == WFReportFormat.Text)
			{
				docProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find((long)CommonFileType.Text);
				fileExtension = ExtensionString.txt;
			}
			else // XML - only two supported file formats, so if we ignore text the file must be XML
			{
				docProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find((long)CommonFileType.XML);
				fileExtension = "xml";
			}
			DocumentType docType = DocumentType.GetDocumentTypes(_session.DataSourceName).Find(SYS_LIST_CONTENTS_REPORTS_DOCTYPEID); //sys list contents reports docType
			Guard.VerifyArgumentNotNull(docType, "SYS List Contents Reports DocumentType");
			docProperties.DocumentProperties.DocumentType = docType;
			var sp = new StorageProvider(_session);
			Document aDoc = null;

			using (TempFile tempFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(fileExtension, false))
			{
				var encoding = DataSourceManager.Get(_session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default;

				using (var writer = new StreamWriter(tempFile.FilePath, false, encoding))
				{
					writer.Write(reportData);
				}

				using (var pd = PageData.CreatePageDataOnFile(tempFile.FilePath))
				{
					using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
					{
						aDoc = sp.StoreNewDocument(pd, docProperties);
					}
				}
			}
			return aDoc.ID;
		}

		#endregion
	}
}
