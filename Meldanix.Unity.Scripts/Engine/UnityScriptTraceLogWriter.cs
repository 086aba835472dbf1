/*
 * Gates trace output behind a TraceSwitch named by a constant and forwards messages to the shared
 * logging writer only at Verbose level. Both overloads check the switch before forwarding, so
 * nothing is passed on while tracing is off.
 */
using System;
using System.Diagnostics;

namespace Meldanix.Unity.Scripts.Engine
{
    internal static class UnityScriptTraceLogWriter
    {
        private const string TraceSwitchName = "unityScriptTracing";

        /// <summary>
        /// Created once and shared by every call through the TraceSwitch property.
        /// </summary>
        private static readonly TraceSwitch _traceSwitch = new TraceSwitch(TraceSwitchName, string.Empty);

        /// <summary>
        /// Writes take place only when the "unityScriptTracing" switch is set to Verbose.
        /// </summary>
        public static bool Enabled => TraceSwitch.TraceVerbose;

        private static TraceSwitch TraceSwitch => _traceSwitch;

        public static void Write(string message)
        {
            if (!Enabled)
                return;

            Meldanix.Logging.TraceLogWriter.Write(message, Array.Empty<object>());
        }

        public static void Write(string format, params object[] parameters)
        {
            if (!Enabled)
                return;

            Meldanix.Logging.TraceLogWriter.Write(format, parameters);
        }
    }
}
