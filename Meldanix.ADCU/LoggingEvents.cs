/*
 * Fixed event ids, numbered 1000 to 1006 under a shared name prefix, for tagging log entries by
 * operation; LoggedMigrationManager uses Creation unless told otherwise.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.ADCU
{
    public static class LoggingEvents
    {
        /// <summary>
        /// Base id 1000; each specific operation below takes the next number.
        /// </summary>
        public static readonly EventId ADCU = new EventId(1000, "Foundation DBUtils");
        public static readonly EventId Creation = new EventId(1001, "Foundation DBUtils Creation");
        public static readonly EventId FileProtection = new EventId(1002, "Foundation DBUtils File Protection");
        public static readonly EventId Upgrade = new EventId(1003, "Foundation DBUtils Upgrade");
        public static readonly EventId Initialization = new EventId(1004, "Foundation DBUtils Initialization");
        public static readonly EventId ReUpgrade = new EventId(1005, "Foundation DBUtils Re-Upgrade");
        public static readonly EventId Comparison = new EventId(1006, "Foundation DBUtils Comparison");
    }
}
