/*
 * Audit argument records for attaching a data provider to a dashboard or to a report. Each stores
 * the target id, reports its action kind and formats a localized message naming that id.
 * DataProviderLogAuditEntry.Log also copies the dashboard or report id into the entry's ExtraInfo2
 * column for these two actions.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  public class DataProviderAddedToDashboardArgs : DataProviderArgs
  {
    public DataProviderAddedToDashboardArgs(long dataProviderID, long dashboardID)
      : base(dataProviderID)
    {
      DashboardID = dashboardID;
    }

    public long DashboardID { get; set; }
    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.DATAPROVIDER_ADDED_TO_DASHBOARD; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // Only the dashboard id goes into the text; the provider id is kept by the base record.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_ADD_TO_DASHBOARD, culture, DashboardID);
    }
  }

  public class DataProviderSetToReportArgs : DataProviderArgs
  {
    public DataProviderSetToReportArgs(long dataProviderID, long reportID)
      : base(dataProviderID)
    {
      ReportID = reportID;
    }

    public long ReportID { get; set; }
    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.DATAPROVIDER_ADDED_TO_REPORT; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // Only the report id goes into the text, formatted in the culture passed in.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_ADD_TO_REPORT, culture, ReportID);
    }
  }
}
