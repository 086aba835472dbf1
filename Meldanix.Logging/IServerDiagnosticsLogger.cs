/*
 * Extends the diagnostics logger with a method that returns the caller's IP address as a string.
 */
namespace Meldanix.Logging {
    public interface IServerDiagnosticsLogger : IDiagnosticsLogger {
        string GetCallerIPAddress();
    }
}
