/*
 * Serves two report kinds chosen by the stored configuration value "Mode": "ReportOfErrors" lists
 * repcaperror rows, and "ReportOfPurgedBatches" lists repcapbatch rows whose RCDELETED is nonzero,
 * optionally expanded into their requests and documents. Boolean configuration flags, given
 * defaults in OnInitNewConfiguration, decide two things: which batch or date-range inputs are
 * offered at configuration time or at run time, and which prebuilt static query runs.
 * GenerateExecuteResults dispatches on the mode to one of two iterator methods. These run their
 * queries only when enumerated, yield rows built by the two helper methods, and dispose the open
 * reader in a finally block. Column metadata registered in the constructor answers static
 * TryGetColumn lookups, while GetAllDisplayColumns lists the localized columns for the current
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Data;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Localization;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.ReportCapture.ReportServices.QueryEngines
{
  /// <summary>
  /// Report engine layered on RCQueryEngineBase, which supplies _columnInfoHandler, NewDataRow,
  /// CreateInputDefinition and GetResultDateRange used below.
  /// </summary>
  internal class ReportCaptureAdminEngine : RCQueryEngineBase
  {
    /// <summary>
    /// Fixed identifier handed to the base constructor below.
    /// </summary>
    private static readonly Guid QUERY_ENGINE_ID = new Guid("BEA5917D-1D3E-4762-81BA-6EB9EFBA50D3");
    #region Queries
    /// <summary>
    /// Unfiltered select of every error row, run when the error report has no date range.
    /// </summary>
    private static readonly IQuery _getAllErrors = Select.From<repcaperror>(null).EndQuery;

    /// <summary>
    /// Both Value markers are positional placeholders, bound in the order min then max by
    /// ExecuteReader; both bounds are inclusive.
    /// </summary>
    private static readonly IQuery _getAllErrorsByDate =
      Select.From<repcaperror>(null)
        .Where
        .Column(repcaperror.Columns.RCTIMESTAMP).GreaterThanEquals.Value
        .And
        .Column(repcaperror.Columns.RCTIMESTAMP).LessThanEquals.Value
      .EndQuery;

    /// <summary>
    /// The single placeholder is bound to the batch number taken from the runtime input.
    /// </summary>
    private static readonly IQuery _getErrorsForBatchID =
      Select.From<repcaperror>(null)
        .Where
        .Column(repcaperror.Columns.RCBATCHNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// The deleted test is a constant in the query, so ExecuteReader is called with no values for
    /// it.
    /// </summary>
    private static readonly IQuery _getAllPurgedBatches =
      Select.From<repcapbatch>(null)
        .Where
        .Column(repcapbatch.Columns.RCDELETED).NotEquals.ConstantValue(0)
      .EndQuery;

    /// <summary>
    /// Purged batches whose creation date lies inside the inclusive range; chosen when
    /// GetResultDateRange reports utcDateTime as true.
    /// </summary>
    private static readonly IQuery _getPurgedBatchesByCreationDate =
      Select.From<repcapbatch>(null)
        .Where
        .Column(repcapbatch.Columns.RCDELETED).NotEquals.ConstantValue(0)
        .And
        .Column(repcapbatch.Columns.DATECREATED).GreaterThanEquals.Value
        .And
        .Column(repcapbatch.Columns.DATECREATED).LessThanEquals.Value
      .EndQuery;

    /// <summary>
    /// Purged batches whose modification date lies inside the inclusive range; chosen when
    /// utcDateTime is false.
    /// </summary>
    private static readonly IQuery _getPurgedBatchesByModifiedDate =
      Select.From<repcapbatch>(null)
        .Where
        .Column(repcapbatch.Columns.RCDELETED).NotEquals.ConstantValue(0)
        .And
        .Column(repcapbatch.Columns.DATEMODIFIED).GreaterThanEquals.Value
        .And
        .Column(repcapbatch.Columns.DATEMODIFIED).LessThanEquals.Value
      .EndQuery;

    /// <summary>
    /// A batch number that exists but is not marked deleted matches nothing here, so the
    /// batch-number path of the purged report yields no row for it.
    /// </summary>
    private static readonly IQuery _getPurgedBatchByID =
      Select.From<repcapbatch>(null)
        .Where
        .Column(repcapbatch.Columns.RCDELETED).NotEquals.ConstantValue(0)
        .And
        .Column(repcapbatch.Columns.RCBATCHNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Run once for each purged batch when IncludeRequests is true, so one query is issued per
    /// batch.
    /// </summary>
    private static readonly IQuery _getRequestsByBatchID =
      Select.From<repcaprequest>(null)
        .Where
        .Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Run once for each request when IncludeDocuments is also true, nested inside the request
    /// reader.
    /// </summary>
    private static readonly IQuery _getDocumentsByRequestID =
      Select.From<repcapdocument>(null)
        .Where
        .Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
      .EndQuery;
    #endregion

    /// <summary>
    /// Registers the union of both modes' column IDs with their resource keys, so static
    /// TryGetColumn lookups succeed for either mode; each ID must match the strings used in the
    /// Get...Columns lists and the row helpers.
    /// </summary>
    public ReportCaptureAdminEngine()
      : base(QUERY_ENGINE_ID)
    {
      // Add unlocalized column infos
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "ErrorNum", "STR_RC_RS_ERROR_ID");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "BatchNum", "STR_RC_BATCH_ID");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "RequestNum", "STR_RC_REQUEST_ID");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "DocumentNum", "STR_RC_DOCUMENT_ID");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "ErrorCode", "STR_RC_RS_ERROR_CODE");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "ErrorData", "STR_RC_RS_ERROR_DATA");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, "SequenceOrder", "STR_RC_RS_ERROR_SEQ");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "ErrorTime", "STR_RC_RS_ERROR_DATE_TIME");
      // State through LastUpdatedDateTime belong only to the purged-batch report.
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "State", "STR_RC_STATE");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "Status", "STR_RC_STATUS");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "Source", "STR_RC_SOURCE");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "SourceID", "STR_RC_REPORT_CAPTURE_SOURCE_ID");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "User", "STR_RC_USER");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "ReqInitiationDateTime", "STR_RC_REQUEST_INITIATION_DATE_TIME");
      _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "LastUpdatedDateTime", "STR_RC_REQUEST_UPDATE_DATE_TIME");
    }

    public override string Name => Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ADMIN_ENGINE");

    public override string HelpText => Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ADMIN_ENGINE_HELPTEXT");

    /// <summary>
    /// Grants configuration access only to sessions holding the ReportCapture privilege; message is
    /// filled only on that refusal path.
    /// </summary>
    public override bool CheckUserAccess(Meldanix.ISession session, string dataSource,
      QueryEngineUserAccess access, out string message)
    {
      message = null;

      // Checked first: when FlagUtility reports the all-bits-set value (-1) as set in access, the
      // request is refused and message stays null.
      if (Common.FlagUtility.IsFlagSet(access, unchecked((QueryEngineUserAccess)(-1))))
      {
        return false;
      }

      if (session.HasPermission(ClientPrivilege.ReportCapture) == true)
      {
        return true;
      }

      message = Strings.GetString("STR_RS_QUERY_ENGINE_ONLY_ADMINS_CAN_CONFIGURE");
      return false;
    }

    /// <summary>
    /// Builds the run-time inputs, so it returns at most one definition. EnterBatch is tested
    /// before ByDateRange. Example: Mode "ReportOfErrors" with EnterBatch true and ByDateRange true
    /// yields only the batch input. With EnterBatch false, ByDateRange true and RuntimeDate true it
    /// yields the date-range input. An unknown or null mode yields an empty list.
    /// </summary>
    public override IEnumerable<InputDefinition> GetInputDefinitions(
      Meldanix.ISession session, DataProviderConfiguration config)
    {
      List<InputDefinition> list = new List<InputDefinition>();

      // The == comparisons below tolerate a null mode, which then falls through to the empty list.
      string mode = ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode");
      if (mode == "ReportOfErrors" 
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch") == true)
      {
        list.Add(
          GetBatchInputDefinition(session, config.Configuration));
      }
      else if (mode == "ReportOfPurgedBatches" && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch") == true)
      {
        list.Add(
          GetBatchInputDefinition(session, config.Configuration));
      }
      else if (mode == "ReportOfErrors"
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") == true
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate") == true)
      {
        // Passes false where the configuration-time methods pass true for the same date-range
        // input.
        list.Add(
          GetDateRangeInputDefinition(session, config.Configuration, false));
      }
      else if (mode == "ReportOfPurgedBatches"
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") == true
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate") == true)
      {
        list.Add(
          GetDateRangeInputDefinition(session, config.Configuration, false));
      }
      return list;
    }

    /// <summary>
    /// Routes configuration-time inputs by mode; a null or unrecognised mode reaches the default
    /// branch and gets an empty list.
    /// </summary>
    public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(Meldanix.ISession session,
      DataProviderConfiguration config)
    {
      string mode = ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode");

      switch (mode)
      {
        case "ReportOfErrors":
          return this.GetReportOfErrorsConfigurationInputDefinitions(session, config);
        case "ReportOfPurgedBatches":
          return this.GetReportOfPurgedBatchesConfigurationInputDefinitions(session, config);
        default:
          return new List<InputDefinition>();
      }
    }

    /// <summary>
    /// The date-range input appears here when EnterOther and ByDateRange are both true. RuntimeDate
    /// is not tested, so with RuntimeDate also true the range is offered both here and by
    /// GetInputDefinitions.
    /// </summary>
    private IEnumerable<InputDefinition> GetReportOfErrorsConfigurationInputDefinitions(Meldanix.ISession session,
      DataProviderConfiguration config)
    {
      List<InputDefinition> list = new List<InputDefinition>();

      if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterOther") == true
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") == true)
      {
        list.Add(
          GetDateRangeInputDefinition(session, config.Configuration, true));
      }

      return list;
    }

    /// <summary>
    /// Uses the same two conditions as the error report, so both modes offer identical
    /// configuration-time inputs.
    /// </summary>
    private IEnumerable<InputDefinition> GetReportOfPurgedBatchesConfigurationInputDefinitions(Meldanix.ISession session,
      DataProviderConfiguration config)
    {
      List<InputDefinition> list = new List<InputDefinition>();

      if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterOther") == true
        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") == true)
      {
        list.Add(
          GetDateRangeInputDefinition(session, config.Configuration, true));
      }

      return list;
    }

    /// <summary>
    /// Mode must be non-null here because Equals is called on it. Any other non-null value falls
    /// back to the error columns.
    /// </summary>
    public override IEnumerable<QueryColumn> GetAllDisplayColumns(Meldanix.ISession session,
      DataProviderConfiguration config)
    {
      if(ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("ReportOfErrors"))
      {
        return this.GetReportOfErrorColumns();

      }
      if(ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("ReportOfPurgedBatches") ) 
      {
        return this.GetReportOfPurgedBatches();
      }

      // Defaulted to ErrorReport
      return this.GetReportOfErrorColumns();
    }

    /// <summary>
    /// Lazy list of the eight error columns. Strings.GetString runs each time the sequence is
    /// enumerated, so captions follow the current localization at that moment.
    /// </summary>
    private IEnumerable<QueryColumnImpl> GetReportOfErrorColumns()
    {
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "ErrorNum", Strings.GetString("STR_RC_RS_ERROR_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "BatchNum", Strings.GetString("STR_RC_BATCH_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "RequestNum", Strings.GetString("STR_RC_REQUEST_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "DocumentNum", Strings.GetString("STR_RC_DOCUMENT_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "ErrorCode", Strings.GetString("STR_RC_RS_ERROR_CODE"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "ErrorData", Strings.GetString("STR_RC_RS_ERROR_DATA"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "SequenceOrder", Strings.GetString("STR_RC_RS_ERROR_SEQ"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "ErrorTime", Strings.GetString("STR_RC_RS_ERROR_DATE_TIME"), null);
    }

    /// <summary>
    /// Lazy list of the ten purged-batch columns, matching the keys set by
    /// CreatePurgedBatchDataRow.
    /// </summary>
    private IEnumerable<QueryColumnImpl> GetReportOfPurgedBatches()
    {
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "BatchNum", Strings.GetString("STR_RC_BATCH_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "RequestNum", Strings.GetString("STR_RC_REQUEST_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.Number, "DocumentNum", Strings.GetString("STR_RC_DOCUMENT_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "State", Strings.GetString("STR_RC_STATE"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "Status", Strings.GetString("STR_RC_STATUS"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "Source", Strings.GetString("STR_RC_SOURCE"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "SourceID", Strings.GetString("STR_RC_REPORT_CAPTURE_SOURCE_ID"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.String, "User", Strings.GetString("STR_RC_USER"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "ReqInitiationDateTime", Strings.GetString("STR_RC_REQUEST_INITIATION_DATE_TIME"), null);
      yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"), null);
    }

    /// <summary>
    /// Static columns come from the constructor's registrations. Other columns are built from an
    /// input definition created for the column ID, and that definition is attached to the returned
    /// column. The result is true exactly when a column was found.
    /// </summary>
    public override  bool TryGetColumn(Meldanix.ISession session,
      GetColumnParams args, out QueryColumn column)
    {
      column = null;

      if (args.ColumnMode == DataProviderColumnMode.Static)
      {
        ColumnInfo staticColumnInfo;
        if (_columnInfoHandler.TryGetColumn(args.ColumnID, out staticColumnInfo) == true)
        {
          column = staticColumnInfo.QueryColumn;
        }
      }
      else
      { 
        // The cast requires the session to be the concrete Session type.
        InputDefinition input = CreateInputDefinition((Session)session, args.Configuration, args.ColumnID);
        if (input != null)
        {
          column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(input.DataType),
            input.ID, input.Caption, input);
        }
      }

      return column != null;
    }

    #region OnInitNewConfiguration
    /// <summary>
    /// With these defaults EnterBatch and ByDateRange are false, so neither the run-time nor the
    /// configuration-time methods add a batch or date input, and purged batches are not expanded
    /// into requests or documents.
    /// </summary>
    public override void OnInitNewConfiguration(Meldanix.ISession session, DataProviderConfiguration config)
    {
      // Default data provider configuration values
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "EnterBatch", false);
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "EnterOther", true);
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "ByDateRange", false);
      ConfigurationPropertyBagService.Set<string>(config.Configuration, "DateSetting", "DateModified");
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "RuntimeDate", false);
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "IncludeRequests", false);
      ConfigurationPropertyBagService.Set<bool>(config.Configuration, "IncludeDocuments", false);
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Copies one error record into a fresh row from the base class, using the column IDs
    /// registered in the constructor.
    /// </summary>
    private IRDDataRow CreateRCErrorDataRow(Session session, ExecuteQueryParams args, repcaperror er)
    {
      #pragma warning disable IDE0090 // Use 'new(...)'
      IRDDataRow resultRow = base.NewDataRow(session, args);
            #pragma warning restore IDE0090 // Use 'new(...)'
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "ErrorNum", er.rcerrornum);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "BatchNum", er.rcbatchnum);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "RequestNum", er.rcrequestnum);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "DocumentNum", er.rcdocumentnum);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "ErrorCode", er.rccode);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "ErrorData", er.rcdata);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "SequenceOrder", er.seqnum);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "ErrorTime", er.rctimestamp);
      return resultRow;
    }

    /// <summary>
    /// r and d default to -1. Any value not greater than zero leaves RequestNum or DocumentNum
    /// unset. Example: r = 10, d = -1 sets RequestNum to 10 and leaves DocumentNum empty.
    /// </summary>
    private IRDDataRow CreatePurgedBatchDataRow(Session session, ExecuteQueryParams args,
      repcapbatch b, long r = -1, long d = -1)
    {
      #pragma warning disable IDE0090 // Use 'new(...)'
      IRDDataRow resultRow = base.NewDataRow(session, args);
            #pragma warning restore IDE0090 // Use 'new(...)'
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "BatchNum", b.rcbatchnum);
      if (r > 0)
      {
        Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "RequestNum", r);
      }
      if (d > 0)
      {
        Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "DocumentNum", d);
      }
      // State and status are stored as numbers and shown as enum member names; Enum.GetName
      // returns null for a value with no named member.
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "State", Enum.GetName(typeof(ReportCaptureState), b.rcstate));
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "Status", Enum.GetName(typeof(ReportCaptureStatus), b.status));
      //Source information
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "Source", b.rcsourcename);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "SourceID", b.extbatchid);
      // Additional Data
      UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(b.usernum);
      // The user number is resolved through the cached user list for the session's data source;
      // when the lookup gives null the User column is left unset.
      if (userInfo != null)
      {
        Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "User", userInfo.DisplayName);
      }
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "ReqInitiationDateTime", b.datecreated);
      Common.Core.ReportServices.Utilities.TrySetColumnValue(resultRow, "LastUpdatedDateTime", b.datemodified);
      return resultRow;
    }
    #endregion

    #region GenerateExecuteResults
    /// <summary>
    /// Because the two generators are iterators, their bodies run only when the caller enumerates.
    /// This dispatch runs eagerly, though: a null Mode fails on Equals, and any other unrecognised
    /// value throws at once.
    /// </summary>
    protected override IEnumerable<IRDDataRow> GenerateExecuteResults(Meldanix.ISession session,
      ExecuteQueryParams args)
    {
      string mode = ConfigurationPropertyBagService.Get<string>(args.Configuration, "Mode");

      if (mode.Equals("ReportOfErrors"))
      {
        return this.GenerateRCErrorExecuteResults(session, args);
      }
      else if (mode.Equals("ReportOfPurgedBatches"))
      {
        return this.GeneratePurgedBatchExecuteResults(session, args);
      }

      throw new Exception("Unable to determine Report Type for Report Capture Query Engine - Report Type is invalid.");

    }

    /// <summary>
    /// Iterator for the error report: the reader opens on the first MoveNext and the finally block
    /// disposes it when enumeration ends or the caller disposes the enumerator early.
    /// </summary>
    private IEnumerable<IRDDataRow> GenerateRCErrorExecuteResults(Meldanix.ISession session,
      ExecuteQueryParams args)
    {
      IDataProviderExecutionDataAccess dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>();

      IDisposableResults results = null;
      try
      {
        if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch") == true)
        {
          long batchid = -1;
          // The batch number comes from the dynamic parameter "ByBatchInputDefinition". A missing
          // parameter, a null value or 0L leaves batchid at -1, and the cast requires the value to
          // be a boxed long.
          IInputParameter p = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
          if (p != null && p.Value != null && !p.Value.Equals(0L))
          {
            batchid = (long)p.Value;
          }

          // Example: a value of 42L queries errors for batch 42. With no usable number results
          // stays null and nothing is yielded.
          if (batchid > 0)
          {
            results = dataAccess.ExecuteReader(args.ReportingDataSource, _getErrorsForBatchID, batchid);
          }
        }
        else
        {
          bool utcDateTime;
          // A null range means no date filter, so every error row is read.
          IRangeRelativeDateTime range = GetResultDateRange(session, args, out utcDateTime);

          if (range == null)
          {
            results = dataAccess.ExecuteReader(args.ReportingDataSource, _getAllErrors);
          }
          else
          {
            // GetRange supplies the inclusive lower and upper bounds, matched to the two
            // placeholders of _getAllErrorsByDate in that order.
            Tuple<DateTime, DateTime> rangeValue = range.GetRange();
            DateTime min = rangeValue.Item1;
            DateTime max = rangeValue.Item2;

            results = dataAccess.ExecuteReader(args.ReportingDataSource, _getAllErrorsByDate, min, max);
          }
        }

        // results is null only on the batch path when no batch number was given.
        if (results != null)
        {
          foreach (AggregateDataObject attrs in results)
          {
            yield return CreateRCErrorDataRow((Session)session, args,
              attrs.GetDataObject<repcaperror>());
          }
        }
      }
      finally
      {
        // Runs after the last row is yielded or when enumeration stops early, closing the reader.
        if (results != null)
        {
          results.Dispose();
        }
      }
    }

    /// <summary>
    /// Iterator for the purged-batch report. The batch-number path yields one row per matching
    /// batch and never expands it, whatever IncludeRequests says.
    /// </summary>
    private IEnumerable<IRDDataRow> GeneratePurgedBatchExecuteResults(Meldanix.ISession session, ExecuteQueryParams args)
    {
      IDataProviderExecutionDataAccess dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>();
      IDisposableResults results = null;
      try
      {
        if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch") == true)
        {
          long batchid = -1;
          IInputParameter p = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
          if (p != null && p.Value != null && !p.Value.Equals(0L))
          {
            batchid = (long)p.Value;
          }

          if (batchid > 0)
          {
            results = dataAccess.ExecuteReader(args.ReportingDataSource, _getPurgedBatchByID, batchid);
          }

          if (results != null)
          {
            foreach (AggregateDataObject attrs in results)
            {
              yield return CreatePurgedBatchDataRow((Session)session, args,
                attrs.GetDataObject<repcapbatch>(), -1, -1);
            }
          }
        }
        else
        {
          bool utcDateTime;
          IRangeRelativeDateTime range = GetResultDateRange(session, args, out utcDateTime);

          if (range == null)
          {
            results = dataAccess.ExecuteReader(args.ReportingDataSource, _getAllPurgedBatches);
          }
          else
          {
            Tuple<DateTime, DateTime> rangeValue = range.GetRange();
            DateTime min = rangeValue.Item1;
            DateTime max = rangeValue.Item2;

            // The utcDateTime flag selects the column compared: true filters on creation date,
            // false on modification date.
            if (utcDateTime == true)
            {
              results = dataAccess.ExecuteReader(args.ReportingDataSource, _getPurgedBatchesByCreationDate, min, max);
            }
            else
            {
              results = dataAccess.ExecuteReader(args.ReportingDataSource, _getPurgedBatchesByModifiedDate, min, max);
            }
          }

          // Every branch above assigns results, so it is not null on this path.
          foreach (AggregateDataObject attrs in results)
          {
            repcapbatch batch = attrs.GetDataObject<repcapbatch>();
            // Expansion example with IncludeRequests and IncludeDocuments true: batch 7 with
            // request 10 (documents 100 and 101) and request 11 (no documents) yields (7,10,100),
            // (7,10,101) and (7,11,none). A batch with no requests still yields (7,none,none).
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "IncludeRequests") == true)
            {
              // This reader is opened while the outer batch reader is still being read; the using
              // block closes it on exit or on early disposal of the enumerator.
              using (IDisposableResults requestResults = dataAccess.ExecuteReader(args.ReportingDataSource, _getRequestsByBatchID, batch.rcbatchnum))
              {
                bool requestsFound = false;
                foreach (AggregateDataObject reqAttrs in requestResults)
                {
                  repcaprequest request = reqAttrs.GetDataObject<repcaprequest>();
                  // Read again for each request; it only matters when IncludeRequests is true.
                  if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "IncludeDocuments") == true)
                  {
                    using (IDisposableResults docResults = dataAccess.ExecuteReader(args.ReportingDataSource, _getDocumentsByRequestID, request.rcrequestnum))
                    {
                      bool documentsFound = false;
                      foreach (AggregateDataObject docAttrs in docResults)
                      {
                        repcapdocument doc = docAttrs.GetDataObject<repcapdocument>();
                        yield return CreatePurgedBatchDataRow((Session)session, args,
                          batch, request.rcrequestnum, doc.rcdocumentnum);
                        documentsFound = true;
                      }
                      // Keeps a request with no documents visible as a row of its own.
                      if (!documentsFound)
                      {
                        yield return CreatePurgedBatchDataRow((Session)session, args,
                          batch, request.rcrequestnum, -1);
                      }
                    }
                  }
                  else
                  {
                    yield return CreatePurgedBatchDataRow((Session)session, args,
                      batch, request.rcrequestnum, -1);
                  }
                  requestsFound = true;
                }
                // Keeps a batch with no requests visible as a single batch-only row.
                if (!requestsFound)
                {
                  yield return CreatePurgedBatchDataRow((Session)session, args,
                    batch, -1, -1);
                }
              }
            }
            else
            {
              yield return CreatePurgedBatchDataRow((Session)session, args,
                batch, -1, -1);
            }
          }
        }
      }
      finally
      {
        // Closes the outer reader once enumeration completes or is abandoned; inner readers are
        // closed by their using blocks first.
        if (results != null)
        {
          results.Dispose();
        }
      }
    }
    #endregion
  }
}
