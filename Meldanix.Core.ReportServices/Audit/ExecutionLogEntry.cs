/*
 * Writes execution audit rows into rptdptransactionlog. Log copies an ExecutionLogArgs into the
 * row, packs the action enum across the action and sub-action columns, and saves it. For a
 * retrieved-data entry with no sequence, a second update then sets the sequence column to the
 * row's own number. GetActionString maps a stored pair back to a localized action name, and
 * OnBeforeSave refuses rows that name neither a dashboard nor a data provider.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Core.Audit;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using System;

namespace Meldanix.Core.ReportServices.Audit
{
  /// <summary>
  /// Provides ability to write execution log audit entries without a session object
  /// </summary>
  public class ExecutionLogEntry : DBAuditBase<rptdptransactionlog>
  {
    /// <summary>
    /// Prepared update used when Log runs inside a given DatabaseContext. It sets EXTRAINFO3 on the
    /// row whose RPTDPTRANSACNUM matches; values bind in that order, sequence first and row number
    /// second.
    /// </summary>
    private static IModifierQuery<rptdptransactionlog> _updateRpdpttransactionlog =
      Update<rptdptransactionlog>.Set.Column(rptdptransactionlog.Columns.EXTRAINFO3).Equals.Value
        .Where.Column(rptdptransactionlog.Columns.RPTDPTRANSACNUM).Equals.Value
        .EndQuery;

    /// <summary>
    /// Column mapping for this table: dashboard id in extrainfo2, provider id in extrainfo1, name
    /// in extrainfostr1, value in rptdataprovlogtext and sequence in extrainfo3.
    /// </summary>
    internal long DashboardID
    {
      get { return DataObject.extrainfo2; }
      set { DataObject.extrainfo2 = value; }
    }

    internal long DataProviderID
    {
      get { return DataObject.extrainfo1; }
      set { DataObject.extrainfo1 = value; }
    }

    internal string Name
    {
      get { return DataObject.extrainfostr1; }
      set { DataObject.extrainfostr1 = value; }
    }

    internal string Value
    {
      get { return DataObject.rptdataprovlogtext; }
      set { DataObject.rptdataprovlogtext = value; }
    }

    internal long Sequence
    {
      get { return DataObject.extrainfo3; }
      set { DataObject.extrainfo3 = value; }
    }

    /// <summary>
    /// Uses the same packing as the data provider log: bits above the low 16 go to Action and the
    /// low 16 bits to SubAction, so 0x30002 is stored as 3 and 2.
    /// </summary>
    internal virtual DashboardLogActions LogAction
    {
      get
      {
        return (DashboardLogActions)(Action << 16 | SubAction);
      }
      set
      {
        long action = Convert.ToInt64(value) >> 16;
        long subaction = Convert.ToInt64(value) & 0xFFFF;

        Action = action;
        SubAction = subaction;
      }
    }

    /// <summary>
    /// A concrete Session is attached to the entry; any other ISession only supplies its data
    /// source name. Null Name and Value are stored as empty strings. Returns the saved row's
    /// rptdptransacnum.
    /// </summary>
    internal static long Log(ISession session, ExecutionLogArgs args, DatabaseContext da = null)
    {
      ExecutionLogEntry entry = new ExecutionLogEntry();
      if (session is Session)
      {
        entry.SessionObject = session;
      }
      else
      {
        entry.DataSourceName = session.DataSourceName;
      }

      entry.DashboardID = args.ItemID; //Used for dashboard log entries
      entry.DataProviderID = args.DataProviderID; //Used for data provider log entries
      entry.LogAction = args.DashboardLogAction;
      entry.Name = args.Name ?? string.Empty;
      entry.Value = args.Value ?? string.Empty;
      entry.Sequence = args.Sequence;
      // Decided from the args' action before saving, to know whether the sequence update below
      // applies.
      bool usingSequence = args.DashboardLogAction == DashboardLogActions.DATA_RETRIEVED;

      if (da == null)
      {
        entry.Save();
      }
      else
      {
        entry.Save(da);
      }

      // If using sequence as a grouping mechanism, then set the sequence number to the transaction number now
      if (usingSequence && entry.Sequence == 0)
      {
        entry.Sequence = entry.DataObject.rptdptransacnum;
        if (da == null)
        {
          // Without a context, the whole row is written again through a new ConfigDataAccess for
          // the session's data source.
          new Data.ConfigDataAccess(session.DataSourceName).Update<rptdptransactionlog>(entry.DataObject);
        }
        else
        {
          // With a context, only extrainfo3 is changed, through the prepared query, so the write
          // stays inside that context.
          rptdptransactionlog updateDbEntry = entry.DataObject;
          da.Execute(_updateRpdpttransactionlog, updateDbEntry.extrainfo3, updateDbEntry.rptdptransacnum);
        }
      }

      return entry.DataObject.rptdptransacnum;
    }

    internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
    {
      return GetActionString(dataSourceName, GetAction(actionnum,subactionnum));
    }

    /// <summary>
    /// Action values with no case fall through to the unknown-action text.
    /// </summary>
    internal static string GetActionString(string dataSourceName, DashboardLogActions action)
    {
      /* Saved to config logtext column, has to be server locale. */
      var culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;
      switch(action)
      {
        case DashboardLogActions.DASHBOARD_LAYOUT_RETRIEVED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DASHBOARD_LAYOUT_RETRIEVED, culture);
        case DashboardLogActions.DATA_RETRIEVED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATA_RETRIEVED, culture);
        case DashboardLogActions.INPUT_PARAMETER_USED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_INPUT_PARAMETER_USED, culture);
        default:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_UNKNOWN, culture);
      }
    }

    private static DashboardLogActions GetAction(long actionnum, long subactionnum)
    {
      return (DashboardLogActions)(actionnum << 16 | subactionnum);
    }

    #region DBAuditBase Implementation

    /// <summary>
    /// Throws ArgumentException when both the dashboard id and the provider id are zero; a row may
    /// name either one. Assigning LogAction to itself normalizes the pair by folding SubAction bits
    /// above the low 16 into Action.
    /// </summary>
    protected override void OnBeforeSave()
    {
      if (DashboardID == 0 && DataProviderID == 0)
      {
        throw new ArgumentException("Dashboard ID or Data Provider ID is not set on logging object.");
      }

      LogAction = LogAction;
    }

    /// <summary>
    /// These audit members are write-only here: each setter only copies into its column.
    /// </summary>
    protected override sealed long UserId
    {
      set { DataObject.usernum = value; }
    }

    protected override long WorkstationId
    {
      set { DataObject.registernum = value; }
    }

    protected override sealed DateTime LogTime
    {
      set { DataObject.logdate = value; }
    }

    protected override sealed long SeverityFlag
    {
      set { DataObject.severityflag = value; }
    }

    protected override sealed long TraceLvl
    {
      set { DataObject.tracelvl = value; }
    }

    protected override sealed long Action
    {
      get { return DataObject.actionnum; }
      set { DataObject.actionnum = value; }
    }

    protected override sealed long SubAction
    {
      get { return DataObject.subactionnum; }
      set { DataObject.subactionnum = value; }
    }
    #endregion
  }
}
