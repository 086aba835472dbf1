/*
 * Exposes distribution-service email history to the reporting engine as a query engine. For each
 * request it picks one of three prebuilt static queries from the data provider's name, then binds
 * a start and end completion date taken from the report's dynamic parameters, or a default 30-day
 * window when there are none. The success and failed providers also bind a status value. Column
 * metadata is kept in two parallel lists: AllColumns feeds the display-column list and the
 * configuration command, and ColumnHandler fills _columnInfoHandler the first time TryGetColumn is
 * called. Saving a configuration runs a one-row preview to prove the query executes.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Configuration;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
	public class DistributionServiceQueryEngine : MeldanixDataIQueryEngine
	{
		/// <summary>
		/// Fixed value returned as the query count for every request, whatever the arguments.
		/// </summary>
		private const long QueryCount = 200;
		/// <summary>
		/// Starts empty and is only populated by ColumnHandler, which TryGetColumn triggers on
		/// first use.
		/// </summary>
		protected ColumnInfoHandler _columnInfoHandler = new ColumnInfoHandler(true);
		/// <summary>
		/// Status values bound to the status-filtered query: this one for the success provider,
		/// failed for the failed provider.
		/// </summary>
		private long Successful = 1;
		private long failed = 2;
		public DistributionServiceQueryEngine()
			: base(QueryEngineCatalog.ReportServices, Constants.DistributionServiceQueryEngineID, false)
		{
			// Set once in the constructor; the protected setter lets subclasses change it.
			SupportsSourceTypeSelection = true;
		}

		public override string Name
		{
			get
			{
				return Strings.GetString("STR_RS_DIST_SERVICE_QUERY");
			}
		}

		public override string HelpText
		{
			get
			{
				return Strings.GetString("STR_RS_DIST_SERVICE_QUERY_ENGINE_HELPTEXT");
			}
		}

		public override bool CheckUserAccess(
			ISession session,
			string dataSource,
			QueryEngineUserAccess access,
			out string message)
		{
			message = null;
			// Access is refused only when the requested access has the All flag set according to
			// FlagUtility; every other request is granted, and message stays null either way.
			if (FlagUtility.IsFlagSet(access, QueryEngineUserAccess.All))
			{
				return false;
			}
			return true;
		}

		public override IEnumerable<QueryColumn> GetAllDisplayColumns(
			ISession session,
			DataProviderConfiguration config)
		{
			return AllColumns();
		}
		/// <summary>
		/// The names serve as column ID and display name, and they match the aliases in the static
		/// queries. ColumnHandler registers the same eight IDs, so the two lists must be changed
		/// together.
		/// </summary>
		private static IEnumerable<QueryColumnImpl> AllColumns()
		{
			
			yield return new QueryColumnImpl(ReportDataTypeCode.Date, "1_CompletionDate", "1_CompletionDate");
			yield return new QueryColumnImpl(ReportDataTypeCode.Number, "1_DistRequestNum", "1_DistRequestNum");
			yield return new QueryColumnImpl(ReportDataTypeCode.Number, "1_Retries", "1_Retries");
			yield return new QueryColumnImpl(ReportDataTypeCode.Number, "2_SequenceID", "2_SequenceID");
			yield return new QueryColumnImpl(ReportDataTypeCode.String, "2_EmailUserPart", "2_EmailUserPart");
			yield return new QueryColumnImpl(ReportDataTypeCode.String, "2_Domain", "2_Domain");
			yield return new QueryColumnImpl(ReportDataTypeCode.Number, "2_Status", "2_Status");
			yield return new QueryColumnImpl(ReportDataTypeCode.String, "3_DistSubject", "3_DistSubject");

		}

		public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
		{
			// Do nothing.
		}

		/// <summary>
		/// GetPreviewData may produce its rows lazily, so MoveNext is what actually runs the query.
		/// An exception raised while fetching that single row leaves this method uncaught.
		/// </summary>
		public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
		{
			// Check to see if it returns any data.
			ISession session2 = session;
			ExecuteQueryParams parms = new ExecuteQueryParams(
					config.ReportingDataSource, config.DataProvider, config.Configuration);
			// Fetch only 1 item
			parms.QueryRowLimit = 1L;
			using (var enumerator = GetPreviewData( session2, parms).GetEnumerator())
			{
				// Don't bother with the result, this is just to make sure it works.
				enumerator.MoveNext();
			}
		}

		/// <summary>
		/// No caching, so every report request runs the query again.
		/// </summary>
		public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
		{
			return DataProviderCachingOption.None;
		}

		/// <summary>
		/// Only "GetMasterColumnInformation" is accepted; any other command throws. A missing
		/// Command value converts to an empty string through Convert.ToString and also throws.
		/// </summary>
		public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
		{
			IConfigurationPropertyBag reportConfig = config.Configuration;

			string command = Convert.ToString(commandData["Command"]);
			if (command.Equals("GetMasterColumnInformation"))
			{
				response = new Element();
				ElementList displayColumns = createDisplayColumnsElementList(session, reportConfig);
				response["DisplayColumns"] = displayColumns;
			}
			else
			{
				throw new ArgumentException($"Unknown configuration command: {command}");
			}

		}
		public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
		{
			return base.GetConfigurationInputDefinitions(session, config);
		}

		public bool SupportsSourceTypeSelection { get; protected set; }

		/// <summary>
		/// Produces one element per column in AllColumns order, with only Name set.
		/// </summary>
		private ElementList createDisplayColumnsElementList(ISession session, IConfigurationPropertyBag config)
		{
			ElementList retVal = new ElementList("DisplayColumns");
			foreach (var column in AllColumns())
			{
				Element columnElement = new Element();
				columnElement.Name= column.Name;
				retVal.Add(columnElement);
			}
			return retVal;
		}


		public override bool IsLicensed(string dataSource, out string message)
		{
			message = null;
			return true;
		}

		/// <summary>
		/// Both inputs are required single-instance date ranges, and their IDs are the ones
		/// GetExecuteQueryDef looks up.
		/// </summary>
		public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
		{
			return new List<InputDefinition>{
					new InputDefinition("ReportStartDate", InputDataType.DateRange)
					{
						Caption = Strings.GetString("STR_RS_REPORT_START_DATE"),
						HelpText = Strings.GetString("STR_RS_REPORT_START_DATE"),
						InputRequired = true,
						AllowSelectibleLogicalOperator = false,
						AllowMultipleInstanceBinaryOp = false,
						EnableMultipleInstances = false
					},
					new InputDefinition("ReportEndDate", InputDataType.DateRange)
					{
						Caption = Strings.GetString("STR_RS_REPORT_END_DATE"),
						HelpText = Strings.GetString("STR_RS_REPORT_END_DATE"),
						InputRequired = true,
						AllowSelectibleLogicalOperator = false,
						AllowMultipleInstanceBinaryOp = false,
						EnableMultipleInstances = false
					}
				};
		}
		/// <summary>
		/// On the first call HasItems is false, so ColumnHandler fills the handler with all eight
		/// columns. Later calls reuse it.
		/// </summary>
		public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
		{
			if (!_columnInfoHandler.HasItems())
			{
				ColumnHandler();
			}

			column = null;
			ColumnInfo columnInfo;
			// Only DisplayColumn mode resolves columns; any other mode leaves column null and
			// returns false.
			if (args.ColumnMode == DataProviderColumnMode.DisplayColumn && _columnInfoHandler.TryGetColumn(args.ColumnID, out columnInfo))
			{
				column = columnInfo.QueryColumn;
			}

			return column != null;
		}

		/// <summary>
		/// Each call adds the eight columns again, so it is guarded by the HasItems check in
		/// TryGetColumn.
		/// </summary>
		protected ColumnInfoHandler ColumnHandler()
		{
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Date, "1_CompletionDate", "1_CompletionDate");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "1_DistRequestNum", "1_DistRequestNum");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "1_Retries", "1_Retries");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "2_Status", "2_Status");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "2_SequenceID", "2_SequenceID");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "2_EmailUserPart", "2_EmailUserPart");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "2_Domain", "2_Domain");
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "3_DistSubject", "3_DistSubject");
			return _columnInfoHandler;

		}

		/// <summary>
		/// Returns QueryCount without querying the database.
		/// </summary>
		protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
		{
			return QueryCount;
		}

		protected override MeldanixDataIQueryDefinition GetExecuteQueryDef(ISession session, ExecuteQueryParams args)
		{
		
			long? opt;

			opt = null;
			IQuery sqlquery;
			// Example: "DistributionServiceFailed" sets opt to 2 and uses the status query.
			// "DistributionServicePending" uses the pending query, whose status 0 is written into
			// the query itself, so opt stays null. Any unlisted name falls through to the
			// all-emails query.
			switch (args.DataProvider.Name)
			{
				case "DistributionServiceFailed":
					opt = failed;
					sqlquery = _distributionServiceEmailsWithStatusOption;
					break;
				case "DistributionServicePending":
					sqlquery = _distributionServicePendingEmails;
					break;
				case "DistributionServiceSuccess":
					opt = Successful;
					sqlquery = _distributionServiceEmailsWithStatusOption;
					break;
				default:
					sqlquery = _distributionServiceAllEmails;
					break;
			}


			var reportStartDate = string.Empty;
			var reportEndDate = string.Empty;
			// When DynamicParameters is non-null, both date inputs must be present, because the
			// result of each FirstOrDefault is read without a null check.
			if (args.DynamicParameters != null)
			{
				var paramStartDate = args.DynamicParameters
				   .FirstOrDefault(parm => parm.ID == "ReportStartDate");
				if(paramStartDate.DataType == InputDataType.DateRange)
				{
					// The start bound is the relative date's own localized string, in the same
					// format used for the end bound below.
					reportStartDate = ((ISingleRelativeDateTime)paramStartDate.Value).GetDatesLocalizedString();
				}
				
				var paramEndDate = args.DynamicParameters
				   .FirstOrDefault(parm => parm.ID == "ReportEndDate");
				if (paramEndDate.DataType == InputDataType.DateRange)
				{
					// Only the first date of the range is used. Moving it one day later lets rows
					// from anywhere in that last day pass the LessThanEquals test. Example: an end
					// of day 10 becomes a bound of day 11 at midnight. The date is then wrapped
					// back through the provider so it is formatted like the start date.
					var date = ((ISingleRelativeDateTime)paramEndDate.Value).GetDates().First();
					date = date.AddDays(1); //we want the "end date to be inclusive..."
					reportEndDate = ReportingDashboardsProvider.GetRequiredService<ISingleRelativeDateTimeProvider>().CreateSingleRelativeDateTime(date).GetDatesLocalizedString();
				}
				
			}
			else
			{
				// With no parameters the window runs from 30 days before today to today at
				// midnight, without the extra day. Both values use DateTime.ToString, which is
				// culture-dependent, not the localized relative-date format.
				var date = DateTime.Today;
				date = date.AddDays(-30);
				reportStartDate =  date.ToString();
				date = DateTime.Today;
				reportEndDate = date.ToString();
			}

			// opt has a value only in the success and failed cases. The status query has a third
			// value placeholder for it, and the other queries do not.
			if(opt.HasValue)
			{ 
				return new MeldanixDataIQueryDefinition(sqlquery, reportStartDate, reportEndDate,  opt);
			}
			else
			{
				return new MeldanixDataIQueryDefinition(sqlquery, reportStartDate, reportEndDate);
			}
		}

		/// <summary>
		/// Preview runs exactly the definition used for execution.
		/// </summary>
		protected override MeldanixDataIQueryDefinition GetPreviewQueryDef(ISession session, ExecuteQueryParams args)
		{
			return GetExecuteQueryDef(session, args);
		}

		/// <summary>
		/// Built once when the type is initialized and shared by all instances. The inner joins
		/// drop history rows that lack matching recipient or queue rows. The two value placeholders
		/// are the start and end completion dates, in that order.
		/// </summary>
		static IQuery _distributionServiceAllEmails =
			Select
				.Columns(DatabaseColumn.Create(distributionhist.Columns.DISTREQUESTNUM, "1_DistRequestNum"),
						DatabaseColumn.Create(distributionhist.Columns.RETRIES, "1_Retries"),
						DatabaseColumn.Create(distributionhist.Columns.COMPLETIONDATE, "1_CompletionDate"),
						DatabaseColumn.Create(emailqueuerecip.Columns.DOMAIN, "2_Domain"),
						DatabaseColumn.Create(emailqueuerecip.Columns.EMAILUSERPART, "2_EmailUserPart"),
						DatabaseColumn.Create(emailqueuerecip.Columns.SEQUENCEID, "2_SequenceID"),
						DatabaseColumn.Create(emailqueuerecip.Columns.STATUS, "2_Status"),
						DatabaseColumn.Create(emailqueue.Columns.DISTSUBJECT, "3_DistSubject")
						)
					.From<distributionhist>()
					.InnerJoin<emailqueuerecip>().On
					.Column(distributionhist.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueuerecip.Columns.DISTREQUESTNUM)
					.InnerJoin<emailqueue>().On
					.Column(distributionhist.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueue.Columns.DISTREQUESTNUM)
					.Where
					.Column(distributionhist.Columns.COMPLETIONDATE).GreaterThanEquals.Value
					.And
					.Column(distributionhist.Columns.COMPLETIONDATE).LessThanEquals.Value
					.EndQuery;


		/// <summary>
		/// Same as the all-emails query, with a third placeholder that compares recipient status to
		/// the bound opt value.
		/// </summary>
		static IQuery _distributionServiceEmailsWithStatusOption =
			Select
				.Columns(DatabaseColumn.Create(distributionhist.Columns.DISTREQUESTNUM, "1_DistRequestNum"),
						DatabaseColumn.Create(distributionhist.Columns.RETRIES, "1_Retries"),
						DatabaseColumn.Create(distributionhist.Columns.COMPLETIONDATE, "1_CompletionDate"),
						DatabaseColumn.Create(emailqueuerecip.Columns.DOMAIN, "2_Domain"),
						DatabaseColumn.Create(emailqueuerecip.Columns.EMAILUSERPART, "2_EmailUserPart"),
						DatabaseColumn.Create(emailqueuerecip.Columns.SEQUENCEID, "2_SequenceID"),
						DatabaseColumn.Create(emailqueuerecip.Columns.STATUS, "2_Status"),
						DatabaseColumn.Create(emailqueue.Columns.DISTSUBJECT, "3_DistSubject")
						)
					.From<distributionhist>()
					.InnerJoin<emailqueuerecip>().On
					.Column(distributionhist.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueuerecip.Columns.DISTREQUESTNUM)
					.InnerJoin<emailqueue>().On
					.Column(distributionhist.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueue.Columns.DISTREQUESTNUM)
					.Where
					.Column(distributionhist.Columns.COMPLETIONDATE).GreaterThanEquals.Value
					.And
					.Column(distributionhist.Columns.COMPLETIONDATE).LessThanEquals.Value
					.And
					.Column(emailqueuerecip.Columns.STATUS).Equals.Value
					.EndQuery;

		/// <summary>
		/// Reads distributionqueue instead of distributionhist and aliases REQUESTDATE as
		/// "1_CompletionDate", so all three queries return the same column set. The date filter
		/// applies to the request date, and only recipients with status 0 are returned.
		/// </summary>
		static IQuery _distributionServicePendingEmails =
			Select
				.Columns(DatabaseColumn.Create(distributionqueue.Columns.DISTREQUESTNUM, "1_DistRequestNum"),
						DatabaseColumn.Create(distributionqueue.Columns.RETRIES, "1_Retries"),
						DatabaseColumn.Create(distributionqueue.Columns.REQUESTDATE, "1_CompletionDate"),
						DatabaseColumn.Create(emailqueuerecip.Columns.DOMAIN, "2_Domain"),
						DatabaseColumn.Create(emailqueuerecip.Columns.EMAILUSERPART, "2_EmailUserPart"),
						DatabaseColumn.Create(emailqueuerecip.Columns.SEQUENCEID, "2_SequenceID"),
						DatabaseColumn.Create(emailqueuerecip.Columns.STATUS, "2_Status"),
						DatabaseColumn.Create(emailqueue.Columns.DISTSUBJECT, "3_DistSubject")
						)
					.From<distributionqueue>()
					.InnerJoin<emailqueuerecip>().On
					.Column(distributionqueue.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueuerecip.Columns.DISTREQUESTNUM)
					.InnerJoin<emailqueue>().On
					.Column(distributionqueue.Columns.DISTREQUESTNUM)
					.Equals
					.Column(emailqueue.Columns.DISTREQUESTNUM)
					.Where
					.Column(distributionqueue.Columns.REQUESTDATE).GreaterThanEquals.Value
					.And
					.Column(distributionqueue.Columns.REQUESTDATE).LessThanEquals.Value
					.And
					.Column(emailqueuerecip.Columns.STATUS).Equals.ConstantValue(0)
					.EndQuery;
		/// <summary>
		/// Lightweight column description: Name falls back to uniqueId when columnName is null, and
		/// NameLocalized returns Name unchanged. HelpText is null when no input definition was
		/// given.
		/// </summary>
		internal class QueryColumnImpl : QueryColumn
		{
			public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string columnName, InputDefinition inputDefinition = null)
				: base(type, uniqueId)
			{
				_inputDefinition = inputDefinition;
				Name = columnName ?? uniqueId;
			}

			public override string HelpText
			{
				get
				{
					return _inputDefinition?.HelpText;
				}
			}

			public override string NameLocalized
			{
				get
				{
					return Name;
				}
			}
			public string Name { get; private set; }

			public override InputDefinition GetInputDefinition()
			{
				return _inputDefinition;
			}

			private InputDefinition _inputDefinition;
		}
	}
}
