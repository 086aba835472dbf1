/*
 * Builds approval activity report rows, one per pass of a document through an approval process, by
 * pairing approval audit log entries with the events that end each pass. The constructor registers
 * the output columns. The input definitions ask for an entry date range, which is required at run
 * time and optional at configuration, plus an approval process picker when the configuration asks
 * for one. GenerateExecuteResults streams log entries from IApprovalsDataAccess and keeps one open
 * RowData at a time. It hands each finished pass to CreateDataRow, which fills the columns and
 * computes the time spent in the process.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Workflow.Shared.WAM.ApprovalAuditLog;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals
{
    public class ApprovalActivityQueryEngine: WAMQueryEngineBase
    {
        /// <summary>
        /// Outcome of one pass. A pass starts as PendingApproval and becomes Approved or Rejected
        /// only on an AllApprove, AllReject or AllApproveImmediate log entry.
        /// </summary>
        private enum ApprovalStatus
        {
            PendingApproval,
            Approved,
            Rejected
        }

        /// <summary>
        /// Column keys shared by the constructor, the entry date input definition and
        /// CreateDataRow. EntryDateTime is also the ID of the date range input, which
        /// GenerateExecuteResults finds by ordinal comparison.
        /// </summary>
        private class ColumnIds
        {
            public static readonly string DocumentID = "ContentID";
            public static readonly string ProcessID = "ProcessID";
            public static readonly string ProcessName = "ProcessName";
            public static readonly string ApprovalStatus = "ApprovalStatus";
            public static readonly string EntryDateTime = "EntryDateTime";
            public static readonly string ExitDateTime = "ExitDateTime";

            /// <summary>
            /// The four duration columns hold the same span in different units, each as a
            /// fractional total; 90 minutes gives 5400 seconds, 90 minutes, 1.5 hours and 0.0625
            /// days.
            /// </summary>
            public static readonly string SecondsInProcess = "SecondsInProcess";
            public static readonly string MinutesInProcess = "MinutesInProcess";
            public static readonly string HoursInProcess = "HoursInProcess";
            public static readonly string DaysInProcess = "DaysInProcess";
        }

        # region State

        /// <summary>
        /// One pass being assembled from log entries. ExitTime holds BelviZaEmptyTime.Value while
        /// the pass is still pending.
        /// </summary>
        private class RowData
        {
            public long DocumentID { get; set; }
            public long ProcessID { get; set; }
            public ApprovalStatus Status { get; set; }
            public DateTime EntryTime { get; set; }
            public DateTime ExitTime { get; set; }
        }

        # endregion

        public static readonly Guid QUERY_ENGINE_ID = new Guid("350DBBAE-0B50-4732-98EC-CC898A71B42D");

        /// <summary>
        /// Each column ID registered here must match a key that CreateDataRow later sets on the
        /// row.
        /// </summary>
        public ApprovalActivityQueryEngine()
            : base(QUERY_ENGINE_ID)
        {
            AddColumnUnlocalized(InputDataType.String, ColumnIds.DocumentID, "STR_RC_DOCUMENTID");
            AddColumnUnlocalized(InputDataType.String, ColumnIds.ProcessID, "STR_RC_PROCESS_ID");
            AddColumnUnlocalized(InputDataType.Object, ColumnIds.ProcessName, "STR_RC_PROCESS_NAME");
            AddColumnUnlocalized(InputDataType.Object, ColumnIds.ApprovalStatus, "STR_RC_APPROVAL_STATUS");
            AddColumnUnlocalized(InputDataType.DATETIME, ColumnIds.EntryDateTime, "STR_RC_RS_WF_ENTRY_TIME");
            AddColumnUnlocalized(InputDataType.DATETIME, ColumnIds.ExitDateTime, "STR_RC_RS_WF_EXIT_TIME");
            AddColumnUnlocalized(InputDataType.Number, ColumnIds.SecondsInProcess, "STR_RC_TOTALSECS_IN_APPRPROC");
            AddColumnUnlocalized(InputDataType.Number, ColumnIds.MinutesInProcess, "STR_RC_TOTALMINS_IN_APPRPROC");
            AddColumnUnlocalized(InputDataType.Number, ColumnIds.HoursInProcess, "STR_RC_TOTALHOURS_IN_APPRPROC");
            AddColumnUnlocalized(InputDataType.Number, ColumnIds.DaysInProcess, "STR_RC_TOTALDAYS_IN_APPRPROC");
        }

        public override string Name { get { return Strings.GetString("STR_RC_WF_APPR_ACTIVTY"); } }
        public override string HelpText { get { return Strings.GetString("STR_RC_WF_APPR_ACTIVTY_DESC"); } }

        /// <summary>
        /// At run time the entry date range is required. An approval process input is offered first
        /// only when SelectProcessAtRunTime is true in the property bag.
        /// </summary>
        protected override IEnumerable<Common.Core.ReportServices.InputDefinition> GetInputDefinitionsImpl(ISession session, IConfigurationPropertyBag propBag)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(propBag);

            if (ConfigurationPropertyBagService.Get<bool>(propBag, ApprovalReportConfigPropNames.SelectProcessAtRunTime))
            {
                yield return Utilities.CreateApprovalProcessInputDefinition(session);
            }

            yield return CreateEntryDateTimeInputDefinition(true);
        }

        /// <summary>
        /// At configuration time the same entry date input is offered, but it is not required.
        /// </summary>
        public override IEnumerable<Common.Core.ReportServices.InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            yield return CreateEntryDateTimeInputDefinition(false);
        }

        private Common.Core.ReportServices.InputDefinition CreateEntryDateTimeInputDefinition(bool isRequired)
        {
            return new Common.Core.ReportServices.InputDefinition(ColumnIds.EntryDateTime, InputDataType.DATETIME)
            {
                Caption = Strings.GetString("STR_RC_ENTRY_DATETIME"),
                HelpText = Strings.GetString("STR_RC_ENTRY_DATETIME_DESC"),
                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,
                InputRequired = isRequired
            };
        }

        /// <summary>
        /// ProcessName and ApprovalStatus are passed as delegates, so the process lookup and the
        /// string load happen inside those callbacks rather than when this method runs.
        /// </summary>
        private IRDDataRow CreateDataRow(Meldanix.Core.Session session, ExecuteQueryParams args, RowData rowData, DateTime dbCurrentDateTime)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(rowData);

            var dataRow = base.NewDataRow(session, args);

            var approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();

            dataRow.TrySetColumnValue(ColumnIds.DocumentID, rowData.DocumentID);
            dataRow.TrySetColumnValue(ColumnIds.ProcessID, rowData.ProcessID);
            dataRow.TrySetColumnValue(ColumnIds.ProcessName, () =>
            {
                var process = approvalProcProvider.GetApprovalProcess(args.ReportingDataSource, rowData.ProcessID);

                // A process the provider does not return gives an empty name rather than null.
                return process?.Name ?? string.Empty;
            });
            dataRow.TrySetColumnValue(ColumnIds.ApprovalStatus, () =>
            {
                switch (rowData.Status)
                {
                    case ApprovalStatus.PendingApproval:
                        return Strings.GetString("STR_RC_PENDING_APPROVAL");

                    case ApprovalStatus.Approved:
                        return Strings.GetString("STR_RC_APPROVED");

                    case ApprovalStatus.Rejected:
                        return Strings.GetString("STR_RC_REJECTED");

                    // The three declared statuses are handled above, so this branch only shows an
                    // undeclared enum value as its text.
                    default:
                        return Convert.ToString(rowData.Status);
                }
            });
            dataRow.TrySetColumnValue(ColumnIds.EntryDateTime, rowData.EntryTime);
            dataRow.TrySetColumnValue(ColumnIds.ExitDateTime, rowData.ExitTime);

            // A pending pass is measured up to the database's current time instead of an exit. For
            // example, an entry at 09:00 with no exit and a database time of 11:30 gives 9000
            // seconds, 150 minutes, 2.5 hours and about 0.104 days.
            var durInProcess = (rowData.ExitTime.IsBelviZaNull() ? dbCurrentDateTime : rowData.ExitTime) - rowData.EntryTime;

            dataRow.TrySetColumnValue(ColumnIds.SecondsInProcess, durInProcess.TotalSeconds);
            dataRow.TrySetColumnValue(ColumnIds.MinutesInProcess, durInProcess.TotalMinutes);
            dataRow.TrySetColumnValue(ColumnIds.HoursInProcess, durInProcess.TotalHours);
            dataRow.TrySetColumnValue(ColumnIds.DaysInProcess, durInProcess.TotalDays);
            
            return dataRow;
        }

        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            var dataSourceName = session.DataSourceName;
            // A null or empty process list ends the query with no rows.
            var processIDs = GetApprovalProcessIDsToIncludeInQuery(args);

            if (!(processIDs?.Any() ?? false)) { yield break; }

            // Should be non-null since this is a required input parameter
            var entryParam = args.DynamicParameters.FirstOrDefault(o => string.Equals(o.ID, ColumnIds.EntryDateTime, StringComparison.Ordinal));

            if (entryParam == null) { yield break; }

            // Should be non-null since this is a required input parameter
            if (entryParam.Value == null) { yield break; }
            // The cast expects the input value to implement IRangeRelativeDateTime; any other type
            // throws InvalidCastException.
            var value = (IRangeRelativeDateTime)entryParam.Value;

            // Item1 is the start of the entry range and Item2 is its end.
            var entryRange = value.GetRange();
            var startEntryDateTime = entryRange.Item1;
            var endEntryDateTime = entryRange.Item2;

            Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(dataSourceName);

            var dataAccess = ServiceProvider.GetRequiredService<IApprovalsDataAccess>();

            // The database time is read once, so every pending row in this run is measured against
            // the same instant.
            var currentDateTime = dataAccess.GetDatabaseDateTime(dataSourceName);

            // Only one pass is open at a time, so the loop relies on log entries arriving grouped
            // by document and process in time order. Otherwise one pass would be split into
            // several pending rows.
            RowData curRow = null;

            // Only the start bound goes into the query; the end bound is applied in the loop. This
            // lets an exit after the range close a pass that began inside it: an entry on day 30
            // and an approval on day 33, in a range ending on day 31, yield one Approved row with
            // the day 33 exit.
            foreach (var entry in dataAccess.GetApprovalLogEntriesForReport(dataSourceName, processIDs, startEntryDateTime))
            {
                // If the entry time is greater than the end entry time and we don't have any rows started, then the
                // entry is skipped.
                if (entry.DateTime > endEntryDateTime && curRow == null)
                {
                    continue;
                }

                // When the document or process changes, the open pass is emitted as still pending,
                // with its exit unset, before the new entry is handled.
                if (curRow != null && (curRow.DocumentID != entry.ContentID || curRow.ProcessID != entry.ProcessID))
                {
                    if (curRow != null)
                    {
                        yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                    }

                    curRow = null;
                }

                switch ((SubAction_Item)entry.SubAction)
                {
                    // A second Entry for the same pass emits the earlier pass as pending. An Entry
                    // after the range end opens nothing, so its later exit events fall through the
                    // null checks and are ignored.
                    case SubAction_Item.Entry:
                        if (curRow != null)
                        {
                            yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                        }

                        if (entry.DateTime > endEntryDateTime)
                        {
                            curRow = null;
                            break;
                        }

                        curRow = new RowData
                        {
                            DocumentID = entry.ContentID,
                            ProcessID = entry.ProcessID,
                            Status = ApprovalStatus.PendingApproval,
                            EntryTime = entry.DateTime,
                            ExitTime = BelviZaEmptyTime.Value
                        };
                        break;

                    // Resubmit ends the pass without changing its status, so the row stays
                    // PendingApproval with the resubmit time as its exit.
                    case SubAction_Item.Resubmit:
                        if (curRow == null) { break; }

                        curRow.ExitTime = entry.DateTime;
                        yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                        curRow = null;
                        break;

                    // Approval and rejection close the open pass with the log time as its exit.
                    // With no open pass, for example after an out-of-range Entry, the entry is
                    // skipped.
                    case SubAction_Item.AllApprove:
                        if (curRow == null) { break; }
                        curRow.ExitTime = entry.DateTime;
                        curRow.Status = ApprovalStatus.Approved;
                        yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                        curRow = null;
                        break;

                    case SubAction_Item.AllReject:
                        if (curRow == null) { break; }
                        curRow.ExitTime = entry.DateTime;
                        curRow.Status = ApprovalStatus.Rejected;
                        yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                        curRow = null;
                        break;

                    // An immediate approval emits its own row at once, with entry equal to exit
                    // and all durations zero. It replaces any open pass without emitting that
                    // pass. The switch has no default case, so other sub-actions leave the open
                    // pass untouched.
                    case SubAction_Item.AllApproveImmediate:
                        curRow = new RowData
                        {
                            DocumentID = entry.ContentID,
                            ProcessID = entry.ProcessID,
                            Status = ApprovalStatus.Approved,
                            EntryTime = entry.DateTime,
                            ExitTime = entry.DateTime
                        };
                        yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
                        curRow = null;
                        break;
                }
            }

            // A pass still open when the log runs out is emitted as pending and measured to the
            // database time.
            if (curRow != null)
            {
                yield return CreateDataRow((Meldanix.Core.Session)session, args, curRow, currentDateTime);
            }
        }
    }
}
