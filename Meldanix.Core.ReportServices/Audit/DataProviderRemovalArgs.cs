/*
 * Audit argument records for detaching a data provider from a dashboard or from a report. Each
 * stores the dashboard or report id, reports the matching removal action and formats a localized
 * message from that id. DataProviderLogAuditEntry.Log writes the same id into ExtraInfo2 for both
 * actions.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  public class DataProviderRemovedFromDashboardArgs : DataProviderArgs
  {
    public DataProviderRemovedFromDashboardArgs(long dataProviderID, long dashboardID)
      : base(dataProviderID)
    {
      DashboardID = dashboardID;
    }

    public long DashboardID { get; set; }
    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_DASHBOARD; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // Only the dashboard id goes into the text; the provider id is kept by the base record.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_REMOVE_TO_DASHBOARD, culture, DashboardID);
    }
  }

  public class DataProviderRemovedFromReportArgs : DataProviderArgs
  {
    public DataProviderRemovedFromReportArgs(long dataProviderID, long reportID)
      : base(dataProviderID)
    {
      ReportID = reportID;
    }

    public long ReportID { get; set; }
    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.DATAPROVIDER_REMOVED_FROM_REPORT; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // Only the report id goes into the text, formatted in the culture passed in.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_REMOVE_FROM_REPORT, culture, ReportID);
    }
  }
}
