/*
 * Fetches a document's audit, batch and workflow history through SOA requests and turns each
 * returned element list into grid data sources. Each public method sends one request keyed by the
 * document ID. It pairs a row builder with a fixed column list and passes both to
 * DataSourceService. Failures are logged, and the caller gets an empty DataSource, or a
 * WorkflowHistory with empty grids, instead of an exception.
 */
using Meldanix.Applications.Web.Controls.DataGrid;
using Meldanix.Applications.Web.EmbeddedResourceProvider.WebControls;
using static Meldanix.Applications.Web.MeldanixWebUtility;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.Controls.Web.DocumentSelect
{
	internal static class DocumentHistoryRepository
	{
		#region Internal Static Methods

		/// <summary>
		/// Reads the docHistoryList parameter as XML into a fresh ElementList, then maps its
		/// entries to date, user, action and message columns. Any failure in the request, parsing
		/// or row building is logged, and the empty DataSource created first is returned.
		/// </summary>
		public static DataSource GetDocumentHistory(long documentID)
		{
			DataSource dataSource = new DataSource();

			try
			{
				ElementList historyList = new ElementList();

				IRequest request = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\GetSingleAuditLog");
				request.AddParameter("documentID", documentID);

				IResponse response = Soa.ExecuteRequest(request);

				historyList.ReadXml(response.Parameters.Values["docHistoryList"]);

				DataSourceServiceContract dataSourceContract = new DataSourceServiceContract()
				{
					DisplayItems = GetDocumentHistoryDisplayItems(),
					QueryResults = GetDocumentHistoryRows(historyList),
					UsePercentageWidths = true
				};

				dataSource = DataSourceService.GetDataSource(dataSourceContract);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex); // default category
			}

			return dataSource;
		}

		public static DataSource GetBatchHistory(long documentID)
		{
			DataSource dataSource = new DataSource();

			try
			{
				// Unlike document history, the batch list is taken from the response as an
				// ElementList object. If the parameter is not one, the cast yields null, row
				// building throws, and the catch returns the empty data source.
				IRequest request = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\GetBatchHistoryLog");
				request.AddParameter("documentID", documentID);

				IResponse response = Soa.ExecuteRequest(request);

				ElementList historyList = response.Parameters.AccessList("batchHistoryList") as ElementList;

				DataSourceServiceContract dataSourceContract = new DataSourceServiceContract()
				{
					DisplayItems = GetBatchHistoryDisplayItems(),
					QueryResults = GetBatchHistoryResults(historyList),
					UsePercentageWidths = true
				};

				dataSource = DataSourceService.GetDataSource(dataSourceContract);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex); // default category
			}

			return dataSource;
		}

		/// <summary>
		/// Builds the request from a document-type work item for this ID and fills two grids from
		/// the logItems and transactionLogs lists. Queues is assigned before Transactions, so if
		/// the transaction grid throws, the queue grid is kept and Transactions stays the empty
		/// default.
		/// </summary>
		public static WorkflowHistory GetWorkflowHistory(long documentID)
		{
			WorkflowHistory workflowHistory = new WorkflowHistory();

			try
			{
				IRequest request = Soa.CreateRequest("OnBase\\Workflow", "Workflow\\GetWorkflowHistory");

				WorkItemContent workItemContent = new WorkItemContent(documentID, 0L, WorkItemType.Document);

				request.AddParameter("WorkItem", workItemContent.ToElement());

				IResponse response = Soa.ExecuteRequest(request);

				ElementList wfHistoryList = response.Parameters.AccessList("logItems") as ElementList;
				ElementList wfTransactionList = response.Parameters.AccessList("transactionLogs") as ElementList;

				workflowHistory.Queues = GetWorkflowQueueHistory(wfHistoryList);
				workflowHistory.Transactions = GetWorkflowTransactionHistory(wfTransactionList);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex); // default category
			}

			return workflowHistory;
		}
		#endregion
		#region Private Static Properties

		/// <summary>
		/// Looked up on each use rather than held in a field, so every request goes through what
		/// SoaAccessor.Instance returns at that moment.
		/// </summary>
		private static SoaAccessor Soa
		{
			get { return SoaAccessor.Instance; }
		}

		#endregion
		#region Private Static Methods

		/// <summary>
		/// Has no catch of its own, so errors here propagate to the catch in GetWorkflowHistory.
		/// </summary>
		private static DataSource GetWorkflowQueueHistory(ElementList queueHistoryList)
		{
			DataSourceServiceContract dataSourceContract = new DataSourceServiceContract()
			{
				DisplayItems = GetQueueDisplayItems(),
				QueryResults = GetQueueRows(queueHistoryList),
				UsePercentageWidths = true
			};

			return DataSourceService.GetDataSource(dataSourceContract);
		}

		private static DataSource GetWorkflowTransactionHistory(ElementList queueHistoryList)
		{
			DataSourceServiceContract dataSourceContract = new DataSourceServiceContract()
			{
				DisplayItems = GetTransactionDisplayItems(),
				QueryResults = GetTransactionRows(queueHistoryList),
				UsePercentageWidths = true
			};

			return DataSourceService.GetDataSource(dataSourceContract);
		}

		/// <summary>
		/// Column order must match the order in which GetQueueRows adds values, because row values
		/// carry no column key and are matched by position.
		/// </summary>
		private static List<DisplayItem> GetQueueDisplayItems()
		{
			return new List<DisplayItem>()
			{
				new DisplayItem("STR_RC_LIFECYCLE", "lifecycle", 29, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_QUEUE", "queue", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_ENTRYUSER", "entryUser", 13, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_ENTRYDATE", "entryDate", 14, KeywordDataType.DateTime, false),
				new DisplayItem("STR_RC_EXITUSER", "exitUser", 14, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_EXITDATE", "exitDate", 14, KeywordDataType.DateTime, false)
			};
		}

		/// <summary>
		/// Seven columns, matched by position to the seven values that GetTransactionRows adds for
		/// each entry.
		/// </summary>
		private static List<DisplayItem> GetTransactionDisplayItems()
		{
			return new List<DisplayItem>()
			{
				new DisplayItem("STR_RC_LOGDATEANDTIME", "date", 21, KeywordDataType.DateTime, true),
				new DisplayItem("STR_RC_LIFECYCLE", "lifecycle", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_QUEUE", "queue", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_USERNAMETBL", "user", 10, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_TYPE", "type", 9, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_NAME", "name", 14, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_MESSAGE", "message", 16, KeywordDataType.Text, false)
			};
		}

		private static List<DisplayItem> GetDocumentHistoryDisplayItems()
		{
			return new List<DisplayItem>()
			{
				new DisplayItem("STR_RC_DATE", "date", 15, KeywordDataType.DateTime, true),
				new DisplayItem("STR_RC_USER", "user", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_ACTION", "action", 25, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_MESSAGE", "message", 45, KeywordDataType.Text, false)
			};
		}

		/// <summary>
		/// Same four-column shape as document history, with the batch number in the third slot and
		/// a wider message column.
		/// </summary>
		private static List<DisplayItem> GetBatchHistoryDisplayItems()
		{
			return new List<DisplayItem>()
			{
				new DisplayItem("STR_RC_DATE", "date", 15, KeywordDataType.DateTime, false),
				new DisplayItem("STR_RC_USER", "user", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_BATCHNUMBER2", "batch", 15, KeywordDataType.Text, false),
				new DisplayItem("STR_RC_MESSAGE", "message", 55, KeywordDataType.Text, false)
			};
		}

		/// <summary>
		/// Operation text fills the message column and Action fills the third column.
		/// </summary>
		private static List<QueryResult> GetDocumentHistoryRows(ElementList historyList)
		{
			return GetHistoryResults(historyList, "Operation", "Action");
		}

		/// <summary>
		/// Detail text fills the message column and BatchNum fills the batch column.
		/// </summary>
		private static List<QueryResult> GetBatchHistoryResults(ElementList historyList)
		{
			return GetHistoryResults(historyList, "Detail", "BatchNum");
		}

		private static List<QueryResult> GetQueueRows(ElementList historyList)
		{
			List<QueryResult> results = new List<QueryResult>();

			foreach (Element entry in historyList)
			{
				// Both dates come from the entry's values through Convert.ToInt64 and
				// Utility.EpochToDateTime. A non-numeric value throws and aborts the whole queue
				// grid.
				DateTime oe_entryDateTime = Utility.EpochToDateTime(Convert.ToInt64(entry["entrydate"]));
				DateTime oe_exitDateTime = Utility.EpochToDateTime(Convert.ToInt64(entry["exitdate"]));

				QueryResult qResult = new QueryResult()
				{
					DisplayItemValues = new List<DisplayItemValue>()
					{
						new DisplayItemValue() { Value = Convert.ToString(entry["lifecycle"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["queue"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["entryusername"]) },
						new DisplayItemValue() { Value = oe_entryDateTime},
						new DisplayItemValue() { Value = Convert.ToString(entry["exitusername"]) }
					}
				};

				// The exit date is appended only when BelviZaEmptyTime.IsWorkflowExitNull returns
				// false. When it returns true, the row has five values against the six queue
				// columns.
				if (false == BelviZaEmptyTime.IsWorkflowExitNull(oe_exitDateTime))
				{
					qResult.DisplayItemValues.Add(new DisplayItemValue() { Value = oe_exitDateTime });
				}

				results.Add(qResult);
			}

			return results;
		}

		private static List<QueryResult> GetTransactionRows(ElementList transactionsHistoryList)
		{
			List<QueryResult> results = new List<QueryResult>();

			foreach (Element entry in transactionsHistoryList)
			{
				// The log date is the only converted value; the other six fields pass through
				// Convert.ToString unchanged.
				DateTime oe_logDateTime = Utility.EpochToDateTime(Convert.ToInt64(entry["logdate"]));

				results.Add(new QueryResult()
				{
					DisplayItemValues = new List<DisplayItemValue>()
					{
						new DisplayItemValue() { Value = oe_logDateTime},
						new DisplayItemValue() { Value = Convert.ToString(entry["lifecycle"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["queue"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["username"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["type"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["name"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry["message"]) }
					}
				});
			}

			return results;
		}

		/// <summary>
		/// Builds four-value rows for both document and batch history: the parsed DateTime field,
		/// the user name, the field named by indicatorName, then the field named by entryName as
		/// formatted text.
		/// </summary>
		private static List<QueryResult> GetHistoryResults(ElementList historyList, string entryName, string indicatorName)
		{
			List<QueryResult> results = new List<QueryResult>();

			foreach (Element entry in historyList)
			{
				// Read as a string and parsed by Convert.ToDateTime using the current culture. A
				// value it cannot parse throws, and the caller returns an empty grid.
				string dateTime = Convert.ToString(entry["DateTime"]);
				// Digit substitution is applied to the raw text first, and the right-to-left
				// markers are added to its result.
				string operation = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(entry[entryName])), false);

				results.Add(new QueryResult()
				{
					DisplayItemValues = new List<DisplayItemValue>()
					{
						new DisplayItemValue() { Value = Convert.ToDateTime(dateTime)},
						new DisplayItemValue() { Value = Convert.ToString(entry["UserName"]) },
						new DisplayItemValue() { Value = Convert.ToString(entry[indicatorName]) },
						new DisplayItemValue() { Value = operation }
					}
				});
			}

			return results;
		}

		#endregion
	}

	/// <summary>
	/// Both grids start as empty DataSource objects, so callers get non-null grids even when
	/// GetWorkflowHistory fails before assigning them.
	/// </summary>
	internal class WorkflowHistory
	{
		public DataSource Queues { get; set; } = new DataSource();

		public DataSource Transactions { get; set; } = new DataSource();
	}
}
