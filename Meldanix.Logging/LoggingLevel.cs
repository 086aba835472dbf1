/*
 * Levels are numbered 0 to 3 in order, so a numeric comparison can rank them.
 */
namespace Meldanix.Logging {
    public enum LoggingLevel {
        Off = 0,
        Error = 1,
        Warning = 2,
        Info = 3
    }
}
