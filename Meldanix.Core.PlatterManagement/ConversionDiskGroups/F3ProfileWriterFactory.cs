/*
 * Creates an F3ProfileWriter around a new ProfileWriter for the given profile name and log level.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProfileWriterFactory
    {
        public virtual IF3ProfileWriter CreateProfileWriter(string profile, LogLevel logLevel)
        {
            return new F3ProfileWriter(new ProfileWriter(profile, logLevel));
        }
    }
}
