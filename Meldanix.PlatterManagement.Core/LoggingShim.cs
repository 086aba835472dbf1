/*
 * Holds a method that is never called; its typeof reference keeps a compile-time dependency on
 * WrappedLogger.
 */
using Meldanix.Logging.Wrapper;

namespace Meldanix.PlatterManagement.Core
{
    internal static class LoggingShim
    {
        private static void IncludeLoggingWrapper()
        {
            void noop(System.Type t) { }
            noop(typeof(WrappedLogger));
        }
    }
}
