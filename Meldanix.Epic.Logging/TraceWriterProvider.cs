/*
 * Holds the static ITraceWriter that the authentication code logs through. The static constructor
 * installs a MeldanixDiagnosticsTraceWriter with its default category, the setter rejects null,
 * and ResetToDefault restores the default.
 */
using Meldanix.Common;

namespace Meldanix.Epic.Logging
{
    internal static class TraceWriterProvider
    {
        private static ITraceWriter _current;

        internal static ITraceWriter Current
        {
            get
            {
                return _current;
            }
            set
            {
                Guard.VerifyArgumentNotNull(value, "ITraceWriter");
                _current = value;
            }
        }

        static TraceWriterProvider()
        {
            ResetToDefault();
        }

        internal static void ResetToDefault()
        {
            Current = new MeldanixDiagnosticsTraceWriter();
        }
    }
}
