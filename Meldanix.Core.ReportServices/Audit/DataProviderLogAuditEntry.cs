/*
 * Writes data provider audit rows into rptdataproviderlog. Log takes a DataProviderArgs and stores
 * its provider id, its packed action code and a message formatted in the server log locale. It
 * copies action-specific ids into the extra info columns, saves the row and returns the row's
 * number. The action enum is split across the action and sub-action columns and rejoined on read,
 * and GetActionString turns a stored pair back into a localized action name. OnBeforeSave rejects
 * rows that have no provider id.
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
  /// Provides ability to write data provider log audit entries without a session object
  /// </summary>
  public class DataProviderLogAuditEntry : DBAuditBase<rptdataproviderlog>
  {
    /// <summary>
    /// The provider id is stored in the row's extrainfo1 column; zero means unset, and OnBeforeSave
    /// rejects it.
    /// </summary>
    public long DataProviderID
    {
      get { return DataObject.extrainfo1; }
      set { DataObject.extrainfo1 = value; }
    }

    /// <summary>
    /// Packs the enum value across two columns: Action holds the bits above the low 16, and
    /// SubAction holds the low 16 bits. For example, 0x30002 is stored as Action 3 and SubAction 2,
    /// and the getter rejoins them as 3 &lt;&lt; 16 | 2 = 0x30002.
    /// </summary>
    internal virtual DataProviderLogActions LogAction
    {
      get
      {
        return (DataProviderLogActions)(Action << 16 | SubAction);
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
    /// Builds and saves one entry from args. A concrete Session is attached whole; any other
    /// ISession only supplies its data source name. ServerLogLocale is read for the message only
    /// after the session or data source name has been set on the entry. When da is given, the save
    /// runs in that database context; otherwise Save() runs on its own.
    /// </summary>
    internal static long Log(ISession session, DataProviderArgs args, DatabaseContext da = null)
    {
      DataProviderLogAuditEntry entry = new DataProviderLogAuditEntry();
      if (session is Session)
      {
        entry.SessionObject = session;
      }
      else
      {
        entry.DataSourceName = session.DataSourceName;
      }

      entry.DataProviderID = args.DataProviderID;
      entry.LogAction = args.DataProviderLogAction;
      entry.Message = args.GetFormattedMessage(entry.ServerLogLocale);

      // Each case casts args to one specific class, so args reporting that action must be of that
      // class or the cast throws. User actions put the user or group number in ExtraInfo2 and the
      // type in ExtraInfo3. Dashboard and report actions fill only ExtraInfo2. Other actions, such
      // as CREATED, leave both columns untouched.
      switch (args.DataProviderLogAction)
      {
        case DataProviderLogActions.ACCESS_GRANTED:
          entry.ExtraInfo2 = ((DataProviderAccessGrantedArgs)args).UserNum;
          entry.ExtraInfo3 = ((DataProviderAccessGrantedArgs)args).UserType;
          break;
        case DataProviderLogActions.ACCESS_MODIFIED:
          entry.ExtraInfo2 = ((DataProviderAccessModifiedArgs)args).UserNum;
          entry.ExtraInfo3 = ((DataProviderAccessModifiedArgs)args).UserType;
          break;
        case DataProviderLogActions.ACCESS_REVOKED:
          entry.ExtraInfo2 = ((DataProviderAccessRevokedArgs)args).UserNum;
          entry.ExtraInfo3 = ((DataProviderAccessRevokedArgs)args).UserType;
          break;
        case DataProviderLogActions.DATAPROVIDER_ADDED_TO_DASHBOARD:
          entry.ExtraInfo2 = ((DataProviderAddedToDashboardArgs)args).DashboardID;
          break;
        case DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_DASHBOARD:
          entry.ExtraInfo2 = ((DataProviderRemovedFromDashboardArgs)args).DashboardID;
          break;
        case DataProviderLogActions.DATAPROVIDER_ADDED_TO_REPORT:
          entry.ExtraInfo2 = ((DataProviderSetToReportArgs)args).ReportID;
          break;
        case DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_REPORT:
          entry.ExtraInfo2 = ((DataProviderRemovedFromReportArgs)args).ReportID;
          break;
      }

      if (da == null)
      {
        entry.Save();
      }
      else
      {
        entry.Save(da);
      }
      // The row number is read from the saved row after the save.
      return entry.DataObject.rptdataprovlognum;
    }

    /// <summary>
    /// Rebuilds the enum value from a stored column pair with GetAction, then returns its localized
    /// name.
    /// </summary>
    internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
    {
      return GetActionString(dataSourceName, GetAction(actionnum, subactionnum));
    }

    /// <summary>
    /// Any value without a case, including a pair that combines into no known action, gets the
    /// unknown-action text.
    /// </summary>
    internal static string GetActionString(string dataSourceName, DataProviderLogActions action)
    {
      /* Saved to config logtext column, has to be server locale. */
      var culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;
      switch (action)
      {
        case DataProviderLogActions.ACCESS_GRANTED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_ACCESS_GRANTED, culture);
        case DataProviderLogActions.ACCESS_MODIFIED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_ACCESS_MODIFIED, culture);
        case DataProviderLogActions.ACCESS_REVOKED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_ACCESS_REVOKED, culture);
        case DataProviderLogActions.CREATED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_CREATED, culture);
        case DataProviderLogActions.DELETED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_DELETED, culture);
        case DataProviderLogActions.UPDATED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_UPDATED, culture);
        case DataProviderLogActions.CONFIGURATION_UPDATED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_CONFIGURATION_UPDATED, culture);
        case DataProviderLogActions.DATAPROVIDER_ADDED_TO_DASHBOARD:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_ADDED_TO_DASHBOARD, culture);
        case DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_DASHBOARD:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_REMOVED_FROM_DASHBOARD, culture);
        case DataProviderLogActions.DATAPROVIDER_ADDED_TO_REPORT:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_ADDED_TO_REPORT, culture);
        case DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_REPORT:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_REMOVED_FROM_REPORT, culture);
        case DataProviderLogActions.DATAPROVIDER_IMPORTED:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_DATAPROVIDER_EXPORTED, culture);
        default:
          return Strings.GetString(StringResources.STR_RS_LOGACTION_UNKNOWN, culture);
      }
    }

    /// <summary>
    /// Inverse of the LogAction setter: actionnum 3 with subactionnum 2 gives 3 &lt;&lt; 16 | 2 =
    /// 0x30002. subactionnum is expected to fit in 16 bits; wider values are ORed into the action
    /// bits.
    /// </summary>
    private static DataProviderLogActions GetAction(long actionnum, long subactionnum)
    {
      return (DataProviderLogActions)(actionnum << 16 | subactionnum);
    }

    #region DBAuditBase Implementation
    /// <summary>
    /// The formatted message is stored in the rptdataprovlogtext column.
    /// </summary>
    protected string Message
    {
      get { return DataObject.rptdataprovlogtext; }
      set { DataObject.rptdataprovlogtext = value; }
    }

    /// <summary>
    /// ExtraInfo2 and ExtraInfo3 hold the per-action ids chosen in Log's switch.
    /// </summary>
    protected long ExtraInfo2
    {
      get { return DataObject.extrainfo2; }
      set { DataObject.extrainfo2 = value; }
    }

    protected long ExtraInfo3
    {
      get { return DataObject.extrainfo3; }
      set { DataObject.extrainfo3 = value; }
    }

    /// <summary>
    /// Throws ArgumentException when DataProviderID is zero, so every saved row names a provider.
    /// Assigning LogAction to itself runs the getter and then the setter, which normalizes the
    /// pair. For example, Action 2 with SubAction 0x10003 combines to 0x30003 and is stored back as
    /// Action 3, SubAction 3. A pair already in range stays as it was.
    /// </summary>
    protected override void OnBeforeSave()
    {
      if (DataProviderID == 0)
      {
        throw new ArgumentException("Data Provider ID is not set on logging object.");
      }

      LogAction = this.LogAction;
    }

    /// <summary>
    /// The user, workstation, time, severity and trace level members are write-only here: each
    /// setter only copies into its column, and nothing reads them back.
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

    /// <summary>
    /// Action and SubAction also have getters because LogAction rejoins them.
    /// </summary>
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
