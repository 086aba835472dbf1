/*
 * Hands out the shared Logging.Logger ILogger through a method that can be overridden.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class MeldanixLoggerProvider
    {
        public virtual ILogger GetMeldanixLogger()
        {
            return Logging.Logger.ILogger;
        }
    }
}
