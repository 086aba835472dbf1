/*
 * Supplies three reporting data providers over the message item tables, plus a query-generator
 * element that adds one select column. Each provider derives from a shared abstract base. The base
 * routes preview and execute requests to the provider's GenerateResults, which builds SQL text and
 * a positional parameter list. The base's GetDataRows then runs that SQL through a thin
 * data-access wrapper and copies only the requested display columns into rows. Column metadata
 * comes from each provider's CreateQueryColumnImpl, which maps a column ID to a data type and a
 * localized caption; an ID must also equal a SQL result column name, because values are read by
 * that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Provider for message items still in workflow. It returns items whose container has a
    /// lifecycle work item, together with that work item's lifecycle and state names. It also
    /// returns items whose container has no such work item and whose completed date equals the
    /// bound placeholder value. It takes no inputs.
    /// </summary>
    internal class EisActiveMsgItemsQueryEngine : EisMsgItemsQueryEngineBase
    {
        /// <summary>
        /// Passes this provider's ID constant to the base, which also files the provider under the
        /// EIS catalog.
        /// </summary>
        public EisActiveMsgItemsQueryEngine()
          : base(global::Meldanix.Common.Core.ReportServices.Internal.Constants.EisActiveMsgItemsQueryEngineID)
        {
        }

        public override string Name
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_ACTIVE_MSGS_DPT_TITLE");
            }
        }

        public override string HelpText
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_ACTIVE_MSGS_DPT_DESC");
            }
        }

        protected override IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GenerateResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            EisQueryEngineDataAccess queryEngineDataAccess = new EisQueryEngineDataAccess(args.ReportingDataSource, session);

            // The first UNION branch joins item to container to a work item row of content type 6
            // and reports that row's lifecycle and state names. The second branch left-joins the
            // same work item table and keeps only items with no match, labelling lifecycle and
            // state '<NA>'. UNION rather than UNION ALL, so identical rows from the two branches
            // collapse into one, and with no ORDER BY the row order is whatever the database
            // returns.
            string sqlText = @"Select lc.lifecyclename, qu.statename, msgitem.eismsgitemnum, cont.wfcontainernum,
itemtype.eismsgitemtypename, msgitem.trnsfrmsrceismsgitemnum, msgitem.itemname, msgitem.createddate, msgitem.completeddate
from dranerel.eismsgitem msgitem 
  inner join dranerel.eiswfcontainritem contitem on msgitem.eismsgitemnum = contitem.contentnum
  inner join dranerel.eismsgitemtype itemtype on msgitem.eismsgitemtypenum = itemtype.eismsgitemtypenum
  inner join dranerel.eiswfcontainer cont on contitem.wfcontainritemnum = cont.wfcontainritemnum
  inner join dranerel.workitemlc wrkitem on cont.wfcontainernum = wrkitem.contentnum
  inner join dranerel.lifecycle lc on wrkitem.lcnum = lc.lcnum
  inner join dranerel.lcstate qu on wrkitem.statenum = qu.statenum
  where wrkitem.wfcontenttype = 6
union
Select '<NA>' as lifecyclename, '<NA>' as statename, msgitem.eismsgitemnum, cont.wfcontainernum,
itemtype.eismsgitemtypename, msgitem.trnsfrmsrceismsgitemnum, msgitem.itemname, msgitem.createddate, msgitem.completeddate
from dranerel.eismsgitem msgitem 
  inner join dranerel.eiswfcontainritem contitem on msgitem.eismsgitemnum = contitem.contentnum
  inner join dranerel.eismsgitemtype itemtype on msgitem.eismsgitemtypenum = itemtype.eismsgitemtypenum
  inner join dranerel.eiswfcontainer cont on contitem.wfcontainritemnum = cont.wfcontainritemnum
  left outer join dranerel.workitemlc wrkitem on wrkitem.wfcontenttype = 6 and cont.wfcontainernum = wrkitem.contentnum and contitem.wfcontenttype = 6
where  wrkitem.contentnum is null and msgitem.completeddate = ?";
            List<global::Meldanix.Data.ParameterInfo> paramList = new List<global::Meldanix.Data.ParameterInfo>();
            // The text has only one ? mark, in the second branch, so this value filters only the
            // unmatched items; the first branch has no completion date condition.
            paramList.Add(new global::Meldanix.Data.ParameterInfo(global::Meldanix.Data.DataType.Date, 0, global::Meldanix.BelviZaEmptyTime.Value));
            global::Meldanix.Data.Legacy.CompiledOperation co = new global::Meldanix.Data.Legacy.CompiledOperation(sqlText.ToString(), paramList);
            return this.GetDataRows(queryEngineDataAccess, co, session, args);
        }

        /// <summary>
        /// Each ID is cast to string and must equal both a column name in the SQL above, for the
        /// GetOrdinal lookup in GetDataRows, and a case label in CreateQueryColumnImpl, to get a
        /// type and caption.
        /// </summary>
        public override IEnumerable<global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumns(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitemtype.Columns.EISMSGITEMTYPENAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.ITEMNAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.lifecycle.Columns.LIFECYCLENAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.lcstate.Columns.STATENAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.COMPLETEDDATE);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.CREATEDDATE);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.EISMSGITEMNUM);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.TRNSFRMSRCEISMSGITEMNUM);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eiswfcontainer.Columns.WFCONTAINERNUM);
        }

        /// <summary>
        /// Declares no inputs, so this provider's statement never receives user filters.
        /// </summary>
        public override IEnumerable<global::Meldanix.Common.Core.ReportServices.InputDefinition> GetInputDefinitions(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            yield break;
        }

        /// <summary>
        /// An ID that matches no case falls through the switch with the enum's default type and an
        /// empty caption. Because the caption is empty rather than null, QueryColumnImpl keeps the
        /// empty caption instead of falling back to the ID.
        /// </summary>
        protected override QueryColumnImpl CreateQueryColumnImpl(string columnID)
        {
            global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode queryServiceType
              = default(global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode);
            string columnName = string.Empty;
            switch (columnID)
            {
                case "eismsgitemtypename":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE");
                    break;
                case "itemname":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_OS_MESSAGEDATAITEM");
                    break;
                case "lifecyclename":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_LIFECYCLE");
                    break;
                case "statename":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_QUEUE");
                    break;
                case "completeddate":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_TS_DATETAKEN");
                    break;
                case "createddate":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RS_DATE_CREATED");
                    break;
                case "eismsgitemnum":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Numeric;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_EISMSGITEMNUM");
                    break;
                case "trnsfrmsrceismsgitemnum":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Numeric;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_TRANSFORMED_MSG_ITEM_ID");
                    break;
                case "wfcontainernum":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Numeric;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_CONTAINERNUM");
                    break;
            }
            return new QueryColumnImpl(queryServiceType, columnID, columnName);
        }
    }
}
namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Provider for completed message items from both the live table and the archive table. It
    /// returns the newest completions first, capped at 10000 rows, with an optional completion date
    /// range and a computed totalresults column.
    /// </summary>
    internal class EisCompletedMsgItemsQueryEngine : EisMsgItemsQueryEngineBase
    {
        public EisCompletedMsgItemsQueryEngine()
          : base(global::Meldanix.Common.Core.ReportServices.Internal.Constants.EisCompletedMsgItemsQueryEngineID)
        {
        }

        public override string Name
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_COMPLETED_MSGS_DPT_TITLE");
            }
        }

        public override string HelpText
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_COMPLETED_MSGS_DPT_DESC");
            }
        }

        protected override IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GenerateResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            EisQueryEngineDataAccess queryEngineDataAccess = new EisQueryEngineDataAccess(args.ReportingDataSource, session);
            string sqlText = string.Empty;
            // Fetched before the SQL is built because whether the range is null decides both the
            // extra WHERE text and the two extra parameters.
            Tuple<DateTime, DateTime> dateRange = getDateRangeParam(session, args);
            // Oracle and T-SQL need different row-limit syntax, so the text is built per dialect;
            // both builders emit the same sequence of ? marks.
            if (queryEngineDataAccess.IsOracleDatabase())
            {
                sqlText = buildOracleQuery(dateRange);
            }
            else
            {
                sqlText = buildTsqlQuery(dateRange);
            }
            // Parameters bind to the ? marks by position. First comes the value for "completeddate
            // != ?" in the live branch, then the range start and end for BETWEEN. With a range
            // that gives three parameters for three marks, and without one it gives one for one.
            // Changing either the text or this list alone would misbind them.
            List<global::Meldanix.Data.ParameterInfo> paramList = new List<global::Meldanix.Data.ParameterInfo>();
            paramList.Add(new global::Meldanix.Data.ParameterInfo(global::Meldanix.Data.DataType.Date, 0, global::Meldanix.BelviZaEmptyTime.Value));
            if (dateRange != null)
            {
                // Item1 is the range start and Item2 the end, matching the order of BETWEEN ? AND
                // ?.
                paramList.Add(new global::Meldanix.Data.ParameterInfo(global::Meldanix.Data.DataType.Date, 0, dateRange.Item1));
                paramList.Add(new global::Meldanix.Data.ParameterInfo(global::Meldanix.Data.DataType.Date, 0, dateRange.Item2));
            }
            global::Meldanix.Data.Legacy.CompiledOperation co = new global::Meldanix.Data.Legacy.CompiledOperation(sqlText, paramList);
            return this.GetDataRows(queryEngineDataAccess, co, session, args);
        }

        /// <summary>
        /// Finds the dynamic parameter whose ID is "DateRange", the same ID declared in
        /// GetInputDefinitions. It returns null when that parameter is absent or has no value, and
        /// the caller then drops the range filter. A non-null value is cast to
        /// IRangeRelativeDateTime, so a value of any other type throws InvalidCastException;
        /// GetRange turns the relative range into concrete start and end times.
        /// </summary>
        private Tuple<DateTime, DateTime> getDateRangeParam(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            global::Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter dateRangeFilter
              = args.DynamicParameters
                .FirstOrDefault(ip => ip.ID.Equals("DateRange"));
            if (dateRangeFilter != null && dateRangeFilter.Value != null)
            {
                return ((global::Meldanix.ReportingDashboards.Shared.RelativeDateTimes.IRangeRelativeDateTime)dateRangeFilter.Value)
                  .GetRange();
            }
            return null;
        }

        /// <summary>
        /// Wraps the live/archive union in a subquery sorted by completeddate descending, then
        /// keeps rows with rownum &lt;= 10000. Sorting inside, before the outer rownum filter, is
        /// what makes the kept rows the newest ones. archivalstatus is the text '0' for live rows
        /// and '1' for archived rows.
        /// </summary>
        private string buildOracleQuery(Tuple<DateTime, DateTime> dateRange)
        {
            StringBuilder sb = new StringBuilder(
                @"SELECT subquery.*, COUNT(*) OVER () as totalresults
FROM
(
	SELECT *
	FROM
	(
		(
			SELECT mi.eismsgitemnum, itemname, eismsgitemtypename, createddate, completeddate, '0' AS archivalstatus
			FROM dranerel.eismsgitem mi
				INNER JOIN dranerel.eismsgitemtype mit ON mit.eismsgitemtypenum = mi.eismsgitemtypenum
			WHERE completeddate != ?
		)
		UNION
		(
			SELECT mia.eismsgitemnum, itemname, eismsgitemtypename, createddate, completeddate, '1' AS archivalstatus
			FROM dranerel.eismsgitemarchive mia
				INNER JOIN dranerel.eismsgitemtype mit ON mit.eismsgitemtypenum = mia.eismsgitemtypenum
		)
	)
");
            // The filter sits outside the union, so it applies to live and archived rows alike,
            // and BETWEEN includes both end points. The leading tab and trailing newline keep it
            // apart from the surrounding fragments.
            if (dateRange != null)
            {
                sb.Append(@"	 WHERE completeddate BETWEEN ? AND ?
");
            }
            sb.Append(@"	ORDER BY completeddate DESC
) subquery
WHERE rownum <= 10000");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the same union as the Oracle version, but limits rows with TOP 10000, which
        /// follows the outermost ORDER BY. The derived tables carry the aliases myunion and
        /// subquery because T-SQL requires them. Here archivalstatus is the integer 0 or 1 rather
        /// than text.
        /// </summary>
        private string buildTsqlQuery(Tuple<DateTime, DateTime> dateRange)
        {
            StringBuilder sb = new StringBuilder(
                @"SELECT TOP 10000 *, COUNT(*) OVER() AS totalresults
FROM
(
	SELECT *
	FROM
	(
		(
			SELECT mi.eismsgitemnum, itemname, eismsgitemtypename, createddate, completeddate, 0 AS archivalstatus
			FROM dranerel.eismsgitem mi
				INNER JOIN dranerel.eismsgitemtype mit ON mit.eismsgitemtypenum = mi.eismsgitemtypenum
			WHERE completeddate != ?
		)
		UNION
		(
			SELECT mia.eismsgitemnum, itemname, eismsgitemtypename, createddate, completeddate, 1 AS archivalstatus
			FROM dranerel.eismsgitemarchive mia
				INNER JOIN dranerel.eismsgitemtype mit ON mit.eismsgitemtypenum = mia.eismsgitemtypenum
		)
	) AS myunion
");
            if (dateRange != null)
            {
                sb.Append(@"	 WHERE completeddate BETWEEN ? AND ?
");
            }
            // The ORDER BY sits at the outer level because T-SQL rejects ORDER BY inside a derived
            // table that has no TOP.
            sb.Append(@") AS subquery
ORDER BY completeddate DESC");
            return sb.ToString();
        }

        /// <summary>
        /// archivalstatus and totalresults are computed in the SQL rather than read from a table,
        /// so they are given as literal IDs; both names appear in the output of both dialects.
        /// </summary>
        public override IEnumerable<global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumns(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.EISMSGITEMNUM);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.ITEMNAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitemtype.Columns.EISMSGITEMTYPENAME);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.CREATEDDATE);
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismsgitem.Columns.COMPLETEDDATE);
            yield return this.CreateQueryColumnImpl("archivalstatus");
            yield return this.CreateQueryColumnImpl("totalresults");
        }

        /// <summary>
        /// Declares the single DateRange input as one instance with no operator choice. It is not
        /// required, which is why getDateRangeParam must handle its absence, and its ID must match
        /// the lookup there.
        /// </summary>
        public override IEnumerable<global::Meldanix.Common.Core.ReportServices.InputDefinition> GetInputDefinitions(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            return new List<global::Meldanix.Common.Core.ReportServices.InputDefinition>()
            {
                new global::Meldanix.Common.Core.ReportServices.InputDefinition("DateRange", global::Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.RelativeDateTimeRange)
                {
                    Caption = global::Meldanix.Localization.Strings.GetString("STR_RC_DATECOMPLETED_RANGE"),
                    HelpText = global::Meldanix.Localization.Strings.GetString("STR_RC_DATECOMPLETED_RANGE"),
                    AllowSelectibleLogicalOperator = false,
                    AllowMultipleInstanceBinaryOp = false,
                    EnableMultipleInstances = false,
                    InputRequired = false
                }
            };
        }

        /// <summary>
        /// Same mapping scheme as the active provider, plus the two computed columns; unknown IDs
        /// get the default type and an empty caption.
        /// </summary>
        protected override QueryColumnImpl CreateQueryColumnImpl(string columnID)
        {
            global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode queryServiceType
              = default(global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode);
            string columnName = string.Empty;
            switch (columnID)
            {
                case "eismsgitemnum":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Numeric;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_EISMSGITEMNUM");
                    break;
                case "itemname":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_OS_MESSAGEDATAITEM");
                    break;
                case "eismsgitemtypename":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE");
                    break;
                case "createddate":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RS_DATE_CREATED");
                    break;
                case "completeddate":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_TS_DATETAKEN");
                    break;
                case "archivalstatus":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_ARCHIVALSTATUS");
                    break;
                case "totalresults":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Numeric;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_RESULTS");
                    break;
            }
            return new QueryColumnImpl(queryServiceType, columnID, columnName);
        }
    }
}
namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Provider returning the stored lastwfmsgcheckts timestamp next to the database server's
    /// current time, one row per row of eismbsettings.
    /// </summary>
    internal class EisMsgItemArchiveTimestampQueryEngine : EisMsgItemsQueryEngineBase
    {
        public EisMsgItemArchiveTimestampQueryEngine()
          : base(global::Meldanix.Common.Core.ReportServices.Internal.Constants.EisMsgItemArchiveTimestampQueryEngineID)
        {
        }

        public override string Name
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_MSG_ARCHIVER_DPT_TITLE");
            }
        }

        public override string HelpText
        {
            get
            {
                return global::Meldanix.Localization.Strings.GetString("STR_RC_MSG_ARCHIVER_DPT_DESC");
            }
        }

        protected override IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GenerateResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            EisQueryEngineDataAccess queryEngineDataAccess = new EisQueryEngineDataAccess(args.ReportingDataSource, session);

            string sqlText = string.Empty;
            // SYSDATE and GetDate() give each dialect's current server date and time, and both are
            // aliased currentdatetime so the column ID is the same either way.
            if (queryEngineDataAccess.IsOracleDatabase())
            {
                sqlText = @"SELECT lastwfmsgcheckts, SYSDATE AS currentdatetime FROM dranerel.eismbsettings";
            }
            else
            {
                sqlText = @"SELECT lastwfmsgcheckts, GetDate() AS currentdatetime FROM dranerel.eismbsettings";
            }
            // Empty because the statement has no ? marks.
            List<global::Meldanix.Data.ParameterInfo> paramList = new List<global::Meldanix.Data.ParameterInfo>();
            global::Meldanix.Data.Legacy.CompiledOperation co = new global::Meldanix.Data.Legacy.CompiledOperation(sqlText.ToString(), paramList);
            return this.GetDataRows(queryEngineDataAccess, co, session, args);
        }

        public override IEnumerable<global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumns(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            yield return this.CreateQueryColumnImpl((string)global::FenteLor.eismbsettings.Columns.LASTWFMSGCHECKTS);
            yield return this.CreateQueryColumnImpl("currentdatetime");
        }

        public override IEnumerable<global::Meldanix.Common.Core.ReportServices.InputDefinition> GetInputDefinitions(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            yield break;
        }

        protected override QueryColumnImpl CreateQueryColumnImpl(string columnID)
        {
            global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode queryServiceType
              = default(global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode);
            string columnName = string.Empty;
            switch (columnID)
            {
                case "lastwfmsgcheckts":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_RC_ARCHIVEDATE");
                    break;
                case "currentdatetime":
                    queryServiceType = global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime;
                    columnName = global::Meldanix.Localization.Strings.GetString("STR_CURRENT_DATE");
                    break;
            }
            return new QueryColumnImpl(queryServiceType, columnID, columnName);
        }
    }
}
namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Supplies catalog registration, access and license checks, the caching choice, column lookup
    /// and the shared reader-to-row loop. Each subclass supplies its SQL through GenerateResults
    /// and its column metadata through CreateQueryColumnImpl.
    /// </summary>
    internal abstract class EisMsgItemsQueryEngineBase : global::Meldanix.Core.ReportServices.QueryEngines.Implementations.InMemoryQueryEngine
    {
        protected abstract IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GenerateResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args);

        protected abstract QueryColumnImpl CreateQueryColumnImpl(string columnID);

        /// <summary>
        /// Every subclass is placed in the EIS catalog, and the guid identifies the specific
        /// provider.
        /// </summary>
        public EisMsgItemsQueryEngineBase(Guid guid)
          : base(global::Meldanix.Common.Core.ReportServices.QueryEngineCatalog.EisCatalog, guid)
        {
        }

        /// <summary>
        /// Returns false whenever the requested access flags include All, regardless of the user's
        /// rights. Otherwise it grants access if the user holds either of two configuration rights.
        /// message is always null. The session is converted with as, so a session of another type
        /// reaches AccessPermissions as null.
        /// </summary>
        public override bool CheckUserAccess(global::Meldanix.ISession iSession, string dataSource, global::Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess access, out string message)
        {
            message = null;
            global::Meldanix.Core.Session session = (object)iSession as global::Meldanix.Core.Session;
            if (global::Meldanix.Common.FlagUtility.IsFlagSet<global::Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess>(access, global::Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess.All))
                return false;
            return global::Meldanix.Core.User.AccessPermissions(session, global::Meldanix.ConfigurationRight.EltRgsSREIS) || global::Meldanix.Core.User.AccessPermissions(session, global::Meldanix.ConfigurationRight.EltRgsViewEISItems);
        }

        /// <summary>
        /// Reads the configuration's custom field XML and returns at the first field whose
        /// parameter type is DataProvider, choosing a private cache that excludes results. With no
        /// such field, or no fields at all, results are cached too.
        /// </summary>
        public override global::Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderCachingOption GetCachingOption(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            foreach (global::Meldanix.Common.Core.ReportServices.CustomFieldInfo fieldInfo in new global::Meldanix.Common.Core.ReportServices.XmlConfig.CustomFieldXmlConfig(config.Configuration.GetXmlDocument((string)null)))
            {
                if (fieldInfo.ParameterType == global::Meldanix.Common.Core.ReportServices.Enumerations.ParameterType.DataProvider)
                    return global::Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderCachingOption.PrivateCacheExcludingResults;
            }
            return global::Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderCachingOption.PrivateCacheIncludingResults;
        }

        /// <summary>
        /// Preview and full execution run the identical query, so a preview costs as much as a full
        /// run.
        /// </summary>
        protected override IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GeneratePreviewResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            return this.GenerateResults(session, args);
        }

        protected override IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GenerateExecuteResults(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            return this.GenerateResults(session, args);
        }

        /// <summary>
        /// Reads every row into a list inside the using block, so the reader is disposed before any
        /// caller enumerates the result and is never held open across lazy enumeration. For each
        /// row, only the columns named in args.DisplayColumns are copied, each found by name
        /// through GetOrdinal. A display column ID with no matching result column therefore makes
        /// GetOrdinal fail. An empty result yields an empty list, not null.
        /// </summary>
        protected IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> GetDataRows(EisQueryEngineDataAccess da, global::Meldanix.Data.Legacy.CompiledOperation co, global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            List<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow> resultList = new List<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow>();
            using (IDataReader queryResults = da.GetQueryResults(co))
            {
                while (queryResults.Read())
                {
                    global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow dataRow = this.NewDataRow(session, args);
                    foreach (global::Meldanix.ReportingDashboards.Shared.Interfaces.IDataProviderDisplayColumn displayColumn in (IEnumerable<global::Meldanix.ReportingDashboards.Shared.Interfaces.IDataProviderDisplayColumn>)args.DisplayColumns)
                    {
                        // The column ID serves as both the result column name and the row's column
                        // key.
                        global::Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(dataRow, displayColumn.ColumnID, queryResults.GetValue(queryResults.GetOrdinal(displayColumn.ColumnID)));
                    }
                    resultList.Add(dataRow);
                }
            }
            return (IEnumerable<global::Meldanix.ReportingDashboards.Shared.Data.IRDDataRow>)resultList;
        }

        /// <summary>
        /// Licensed only when the data source's license manager reports the workflow messaging
        /// product license; message stays empty even when the license is missing.
        /// </summary>
        public override bool IsLicensed(string dataSource, out string message)
        {
            message = string.Empty;
            return global::Meldanix.Core.License.LicenseManager.GetLicenseManager(dataSource).IsProductLicensePresent(global::Meldanix.ProductType.OnBaseEISWorkflowMessaging);
        }

        /// <summary>
        /// In Display mode the column comes from the subclass's CreateQueryColumnImpl. Any other
        /// mode builds a column from the input definition with the same ID, using the ID itself as
        /// the caption and converting the input's data type to a report type. Both branches assign
        /// a new object, so the method returns true whenever it returns.
        /// </summary>
        public override bool TryGetColumn(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.GetColumnParams args, out global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn column)
        {
            column = (global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn)null;
            if (args.ColumnMode == global::Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderColumnMode.Display)
            {
                column = (global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn)this.CreateQueryColumnImpl(args.ColumnID);
            }
            else
            {
                // Config is passed as null; none of the GetInputDefinitions overrides read it.
                global::Meldanix.Common.Core.ReportServices.InputDefinition inputDefinition = this.GetInputDefinitions(session, (global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration)null).FirstOrDefault<global::Meldanix.Common.Core.ReportServices.InputDefinition>((Func<global::Meldanix.Common.Core.ReportServices.InputDefinition, bool>)(def => def.ID == args.ColumnID));
                column = (global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn)new QueryColumnImpl(this.ReportDataTypeCodeService.GetReportDataTypeCode(inputDefinition.DataType), args.ColumnID, args.ColumnID, inputDefinition);
            }
            return column != null;
        }

        /// <summary>
        /// Always reports zero without running any count query; the completed provider exposes its
        /// own total through the totalresults column.
        /// </summary>
        protected override long ExecuteQueryCountImpl(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            return 0;
        }

        public override void OnInitNewConfiguration(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
        }

        public override void OnSavingConfiguration(global::Meldanix.ISession session, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx config)
        {
        }

        /// <summary>
        /// Ignores the command and always answers with a null response.
        /// </summary>
        public override void HandleConfigurationCommand(global::Meldanix.ISession session, global::Meldanix.Types.Element commandData, global::Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config, out global::Meldanix.Types.Element response)
        {
            response = (global::Meldanix.Types.Element)null;
        }
    }
    /// <summary>
    /// Column metadata holder: the base keeps the type and ID, and this class adds a display name
    /// and an optional input definition that also supplies the help text.
    /// </summary>
    internal class QueryColumnImpl : global::Meldanix.Core.ReportServices.QueryEngines.QueryColumn
    {
        private string _name;
        private global::Meldanix.Common.Core.ReportServices.InputDefinition _inputDefinition;

        public QueryColumnImpl(global::Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode dataType, string columnID, string name = null, global::Meldanix.Common.Core.ReportServices.InputDefinition inputDefinition = null)
          : base(dataType, columnID)
        {
            // Only a null name falls back to the ID; an empty caption from an unmatched switch is
            // kept as empty.
            if (name == null)
                this._name = columnID;
            else
                this._name = name;
            this._inputDefinition = inputDefinition;
        }

        public override string HelpText
        {
            get
            {
                // Null when the column was built without an input definition, which holds for
                // every column produced by the CreateQueryColumnImpl overrides.
                return this._inputDefinition?.HelpText;
            }
        }

        public override string NameLocalized
        {
            get
            {
                return this._name;
            }
        }

        public override global::Meldanix.Common.Core.ReportServices.InputDefinition GetInputDefinition()
        {
            return this._inputDefinition;
        }
    }
}
namespace Meldanix.Integrations.EISWorkflowMessaging {
    /// <summary>
    /// Data access bound to a named reporting data source and a session, exposing the base's
    /// ExecuteReader through a public method.
    /// </summary>
    internal class EisQueryEngineDataAccess : global::Meldanix.Core.ReportServices.Data.QueryEngineDataAccess
    {
        public EisQueryEngineDataAccess(string dataSourceName, global::Meldanix.ISession session)
          : base(dataSourceName, session)
        {
        }

        /// <summary>
        /// Extra parameters are forwarded to ExecuteReader. Callers here pass none and rely on the
        /// operation's own parameter list. The caller owns the returned reader and must dispose it,
        /// as GetDataRows does.
        /// </summary>
        public IDataReader GetQueryResults(global::Meldanix.Data.Legacy.CompiledOperation co, params object[] parameters)
        {
            return this.ExecuteReader(co, parameters);
        }
    }
}

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
    /// <summary>
    /// Query element that adds exactly one column, alias.column of the message item type table, to
    /// a generated query's select list. It contributes no FROM or WHERE text and does not join to
    /// the primary table. All of its values are static, so every instance behaves identically.
    /// </summary>
    internal class MessageItemTypeQueryElement : global::Meldanix.Core.CustomQueryElementBase
    {
        private static readonly string _tableName =
            global::Meldanix.Integrations.EISWorkflowMessaging.Workflow.MessageItemTypeWorkItemMeta.WorkItemTypeTableInfo
            .TableName;

        private static readonly string _alias =
            global::Meldanix.Integrations.EISWorkflowMessaging.Workflow.MessageItemTypeWorkItemMeta.WorkItemTypeTableInfo
            .TableAlias;

        private static readonly string _columnName =
            global::Meldanix.Integrations.EISWorkflowMessaging.Workflow.MessageItemTypeWorkItemMeta.WorkItemTypeTableInfo
            .ItemTypeIdColumnName;

        /// <summary>
        /// Static initializers run in textual order, so _alias and _columnName are already set when
        /// this line runs; placed above them, both would still be null and the fragment would be
        /// just ".".
        /// </summary>
        private static readonly string _contentItemTypeNumColumnClauseFragment =
            MessageItemTypeQueryElement._alias + "." + MessageItemTypeQueryElement._columnName;

        /// <summary>
        /// Every instance returns this same hash code.
        /// </summary>
        private const int _hashValue = 38285713;


        public MessageItemTypeQueryElement()
        {
        }


        public override object Clone()
        {
            // MemberwiseClone makes a shallow copy; with no instance fields, the clone is just
            // another identical element.
            return (this.MemberwiseClone() as global::Meldanix.Integrations.EISWorkflowMessaging.Workflow.MessageItemTypeQueryElement);
        }

        public override string Alias
        {
            get
            {
                return MessageItemTypeQueryElement._alias;
            }
        }

        public override string TableName
        {
            get
            {
                return MessageItemTypeQueryElement._tableName;
            }
        }

        public override bool JoinToPrimary
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Writes nothing to the builder and returns false, for the WHERE clause here and the FROM
        /// clause below.
        /// </summary>
        public override bool GetWhereClause(global::Meldanix.Core.QueryGeneratorState queryState,
            global::Meldanix.Core.QueryClauseDescription desc)
        {
            return false;
        }

        public override bool GetFromClause(global::Meldanix.Core.QueryGeneratorState queryState,
            global::Meldanix.Core.QueryClauseDescription desc)
        {
            return false;
        }

        /// <summary>
        /// Matches GetSelectClauseColumn, which ignores index and writes the same single fragment.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                return 1L;
            }
        }

        /// <summary>
        /// Appends the precomputed fragment and reports success: for alias "t" and column "col" it
        /// appends "t.col".
        /// </summary>
        public override bool GetSelectClauseColumn(global::Meldanix.Core.QueryGeneratorState queryState,
            global::Meldanix.Core.QueryClauseDescription desc, long index)
        {
            queryState.Builder.Append(
                MessageItemTypeQueryElement._contentItemTypeNumColumnClauseFragment);
            return true;
        }

        public override int GetHashCode()
        {
            return MessageItemTypeQueryElement._hashValue;
        }

        /// <summary>
        /// Calls static Object.Equals with the arguments swapped: the same instance compares equal,
        /// and null compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return global::System.Object.Equals(obj, this);
        }
    }
}
