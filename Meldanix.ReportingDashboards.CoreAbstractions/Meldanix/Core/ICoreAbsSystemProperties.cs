/*
 * Read-only system settings for one data source, obtained through
 * ICoreAbsSystemPropertiesProvider. They hold the install ID, institution level and server log
 * locale, plus flags for unicode, real names, the distribution service and workflow behavior.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsSystemProperties
   {
      bool AddPlusZeroToWFStatusQueries { get; }
      string InstallId { get; }
      CoreAbsInstitutionLevel InstitutionLevel { get; }
      CultureInfo ServerLogLocale { get; }
      bool UseDistributionService { get; }
      bool UseRealName { get; }
      bool UseUnicode { get; }
      bool WFUseLegacySecurity { get; }
      bool WorkflowConfigurationRights { get; }
   }
}
