using System;
using System.IO;

namespace Meldanix.Data.Oracle
{
    /// <summary>
    /// Handles setup for Oracle tracing based on environment variables
    /// </summary>
    internal static class OracleTraceSetup
    {
        /// <summary>
        /// Holds the path of the trace settings file.
        /// </summary>
        private const string TRACE_ENVIRONMENT_VARIABLE = "ADONET_ORACLE_TRACE";

        /// <summary>
        /// Will check for TRACE_ENVIRONMENT_VARIABLE and set the Oracle .Net tracing values as specified in the
        /// file the environment variable points at.
        /// </summary>
        internal static void ConfigureTraceInformation()
        {
            string environmentVariable = Environment.GetEnvironmentVariable(TRACE_ENVIRONMENT_VARIABLE);
            // A missing variable, an empty value or a nonexistent file means tracing is left
            // unconfigured without error.
            if (!String.IsNullOrEmpty(environmentVariable) && File.Exists(environmentVariable))
            {
                var allLines = File.ReadAllLines(environmentVariable);
                var configurationWrapper = new OracleConfigurationWrapper();

                // parse the lines looking for keywords
                TraceSettingsParser.Parse(allLines, configurationWrapper);

                // Execute traces
                configurationWrapper.MapToConfiguration();
            }
        }
    }
}
