/*
 * Carries the audit data for an imported report. The report ID goes to the base class, and the
 * entry reports ReportImported and formats a localized message from the report name.
 */
using System.Globalization;

using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    public class ReportImportedArgs : ReportConfigurationLogArgs
    {
        public ReportImportedArgs(long reportId, string reportName)
            : base(reportId)
        {
            this.ReportName = reportName;
        }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportImported; }
        }

        /// <summary>
        /// The private setter means the name can only be given through the constructor.
        /// </summary>
        public string ReportName { get; private set; }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_IMPORTED", culture, this.ReportName);
        }
    }
}
