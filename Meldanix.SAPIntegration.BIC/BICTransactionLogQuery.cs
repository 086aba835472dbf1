/*
 * Queries the sapbiclog table by entry-date range and action, and writes a paged transaction log
 * report that is stored as a new document with a descriptive keyword. QuerySetup must run before
 * Execute, because it builds the query with two open date parameters that Execute fills with the
 * parsed from and to dates. GenerateReport does not use that query: it reads history through
 * DataAccess, formats each entry with its keyword pairs and stores the text under a pooled
 * session. It then attaches and saves the keyword. The session pool is static, created on first
 * use and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Text;
using System.Net;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Services;
using Meldanix.Common.Core.Keywords;


namespace Meldanix.SAPIntegration.BIC
{
	public class BICTransactionLogQuery
	{
		/// <summary>
		/// Set only by QuerySetup; Execute assumes it has already been set.
		/// </summary>
		private IQuery query;

		private const string _header = "-----------------------------------------------------------------------------------------------------------------------\nTLGRPT003 PAGE: {0}\n{1}   Transaction Log Report File\nCreated by: {2}        Workstation: {3} (AUTO)\n-----------------------------------------------------------------------------------------------------------------------\n";

		private const string _columns = "SAP GUID                                OnBase GUID                        Doc ID       Date                    Message\n-----------------------------------------------------------------------------------------------------------------------\n";

		private const char _padChar = ' ';

		/// <summary>
		/// Estimated characters per report row, used to presize the report buffer.
		/// </summary>
		private const int _averageRowSize = 145;

		private static Pool<Session> _pool;
		private readonly Meldanix.Data.DatabaseContext dbContext;
		private Session _session;
		private string _dataSourceName;
		private const string SAP_KEY_TABLE = "sapkeys";
		private readonly Meldanix.SAPIntegration.Common.Data.DataAccess da = new Meldanix.SAPIntegration.Common.Data.DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

		public BICTransactionLogQuery(Session session)
		{
			this._session = session;
			this._dataSourceName = session.DataSourceName;
			dbContext = new Meldanix.Data.DatabaseContext(this._dataSourceName);
		}

		public BICTransactionLogQuery(string dataSourceName)
		{
			this._session = null;
			this._dataSourceName = dataSourceName;
			dbContext = new Meldanix.Data.DatabaseContext(this._dataSourceName);
		}

		public void QuerySetup(string Status)
		{
			// Status is compared exactly and case-sensitively; any other text, including null,
			// selects every action.
			if(Status == "Errors Only")
			{
				// The two Value placeholders are the lower and upper entry-date bounds, both
				// inclusive, in that order.
				query = (IQuery)Select.From<sapbiclog>(null).Where.Column(sapbiclog.Columns.ENTRYDATE).GreaterThanEquals.Value.And.Column(sapbiclog.Columns.ENTRYDATE).LessThanEquals.Value.And.Column(sapbiclog.Columns.ACTION).Equals.ConstantValue(BicLogInfo.ActionType.ERROR).EndQuery;
			}
			else if(Status == "Updates Only")
			{
				query = (IQuery)Select.From<sapbiclog>(null).Where.Column(sapbiclog.Columns.ENTRYDATE).GreaterThanEquals.Value.And.Column(sapbiclog.Columns.ENTRYDATE).LessThanEquals.Value.And.Column(sapbiclog.Columns.ACTION).Equals.ConstantValue(BicLogInfo.ActionType.SUCCESS).EndQuery;
			}
			else
			{
				query = (IQuery)Select.From<sapbiclog>(null).Where.Column(sapbiclog.Columns.ENTRYDATE).GreaterThanEquals.Value.And.Column(sapbiclog.Columns.ENTRYDATE).LessThanEquals.Value.EndQuery;
			}
		}

		//Return a BicLogInfoList
		public BicLogInfoList Execute(string FromDate, string ToDate)
		{
			// Both strings are parsed with the current culture; text that cannot be parsed throws
			// FormatException before the query runs.
			DateTime fromDate = DateTime.Parse(FromDate);
			DateTime toDate = DateTime.Parse(ToDate);

			BicLogInfoList bicLogList = new BicLogInfoList();
			
			// fromDate and toDate bind to the placeholders in order, so swapping the arguments
			// gives an empty range.
			foreach(AggregateDataObject queryResults in dbContext.Execute(query, fromDate, toDate))
			{
				bicLogList.Add(new BicLogInfo(queryResults.GetDataObject<sapbiclog>()));
			}

			return bicLogList;
		}

		/// <summary>
		/// Generates the report.
		/// </summary>
		/// <param name="ToDate">To date.</param>
		/// <param name="FromDate">From date.</param>
		public void GenerateReport(string ToDate, string FromDate)
		{
			Session session = null;
			Pool<Session> pool = GetPool();
			try
			{
				session = pool.Acquire();

				int page = 0;
				int line = 1;
				string dt = DateTime.Now.ToString();
				string createdBy = session.User.Name;
				string location = Dns.GetHostName();

				// The arguments are passed in the same ToDate, FromDate order the method received
				// them.
				BICTransactionHistoryCollection bicHistory = da.GetTransactionHistory(ToDate, FromDate);

				string hdr = string.Format(_header, page + 1, dt, createdBy, location);
				// For example, 100 entries reserve 14,500 characters; keyword lines can make the
				// buffer grow past that.
				StringBuilder sb = new StringBuilder(_averageRowSize * bicHistory.Count);
				sb.Append(hdr);
				sb.Append(_columns);

				foreach(KeyValuePair<long, BICTransactionHistory> bicHisItem in bicHistory)
				{

					BICTransactionHistory bicObj = bicHisItem.Value;
					// Only entries are counted, not their keyword lines. A break therefore comes
					// after 64 entries on the first page and 65 on later pages, however many lines
					// those entries print.
					if(line % 65 == 0)
					{
						line = 0;
						page = page + 1;
						sb.Append(string.Format(_header, page + 1, dt, createdBy, location));
					}

					string sapGUID = bicObj.bicLogObject.SapGUID;
					string onBaseGUID = bicObj.bicLogObject.OnBaseGUID;
					string transDate = bicObj.bicLogObject.EntryDate.ToString();
					string message = bicObj.bicLogObject.Message;
					string docid = bicObj.bicLogObject.DocID.ToString();

					// Widths 40, 35, 13 and 24 pad but do not truncate; the message is written
					// unpadded as the last column.
					sb.Append(sapGUID.PadRight(40, ' '));
					sb.Append(onBaseGUID.PadRight(35, ' '));
					sb.Append(docid.PadRight(13, ' '));
					sb.Append(transDate.PadRight(24, ' '));
					sb.Append(message);
					sb.Append('\n');

					NameValueCollection keywordData = bicObj.KeywordPairs;
					foreach(string key in keywordData.Keys)
					{
						// Each keyword name and its value are written, indented by five spaces.
						sb.Append(' ', 5);
						sb.Append(key);
						sb.Append(": ");
						sb.Append(keywordData[key]);
						sb.Append('\n');
					}

					line++;
				}

				StorageProvider storageProvider = new StorageProvider(session);
				DocumentStorageProperties storageProperties = new DocumentStorageProperties();
				storageProperties.DocumentProperties.DocumentType = Meldanix.Core.DocumentType.GetDocumentTypes(session).Find(3L);
				storageProperties.SystemProperties.FileType = Meldanix.Core.FileType.GetFileTypesForSystem(session.DataSourceName).Find(1L);
				storageProperties.StorageOptions = StorageOptions.AppendNew;
				storageProperties.SystemProperties.AllowLogging = true;
				storageProperties.SystemProperties.DocumentDate = new DateTime?(DateTime.UtcNow);
				storageProperties.KeywordProperties.KeywordRecords = new KeywordRecordList();
				// Create Keyword
				Meldanix.Common.Core.Keywords.Keyword keyword1 = KeywordType.GetKeywordTypes(session.DataSourceName).Find(1L).CreateKeyword(session);
				// Only the text before the first space of each date string is used, which drops
				// any time part; FromDate is printed first even though it is the second parameter.
				keyword1.SetValue("SAP BIC Transaction Log " + FromDate.Split(' ')[0] + " to " + ToDate.Split(' ')[0]);

				// Encoding.ASCII replaces non-ASCII characters, such as those in messages or
				// keyword values, with '?'.
				byte[] bytes = Encoding.ASCII.GetBytes(sb.ToString());

                Document doc = null;
                using (PageData pageData = PageData.CreatePageDataOnBytes(bytes, "txt"))
				{
					using (PageDataList pages = new PageDataList(pageData))
						doc = storageProvider.StoreNewDocument(pages, storageProperties);
				}
				// Attach Keyword to Document
				doc.AddKeyword(keyword1);
				// Write both the keyword and the document to database
				StorageHandler.StoreKeywordsOnDocument(session, doc, new DocumentStorageProperties());
			}
			finally
			{
				// There is no catch block, so any exception reaches the caller after the session
				// has been returned to the pool.
				if(session != null)
					pool.Release(session);
			}
		}

		/// <summary>
		/// This pool is separate from the one in BICProcessLogQuery, though built from the same
		/// settings; it is created on the first call and reused afterwards.
		/// </summary>
		internal static Pool<Session> GetPool()
		{
			if(_pool == null)
			{
				string signedProp = SignedPropertyUtility.CreateSignedProperty(
                "serviceLogin:true", DataAccess.ConfigInfo["DATASOURCE"]);

				_pool = AppServices.GetPool(DataAccess.ConfigInfo["DATASOURCE"],
				 DataAccess.ConfigInfo["username"],
				 DataAccess.ConfigInfo["password"],
				 new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
                { { "trustedAPI", signedProp } });
			}

			return _pool;
		}

	}
}
