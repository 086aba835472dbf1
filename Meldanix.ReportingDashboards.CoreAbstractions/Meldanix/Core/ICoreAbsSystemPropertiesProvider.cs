/*
 * Returns the system properties for a data source named by a string.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsSystemPropertiesProvider
   {
      ICoreAbsSystemProperties GetSystemProperties(string dataSourceName);
   }
}
