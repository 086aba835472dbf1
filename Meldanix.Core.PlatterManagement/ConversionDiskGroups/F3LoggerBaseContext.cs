/*
 * Data-source name, host name and program version used as loggers' default context.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3LoggerBaseContext
    {
        public string DataSourceName { get; set; }

        public string Hostname { get; set; }

        public string ProgramVersion { get; set; }
    }
}
