using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// Various utilities shared by the existing logging framework assemblies.
    /// </summary>
    public static class LoggingUtils
    {
        /// <summary>
        /// Helper function that gets the directory where temp files are stored
        /// </summary>
        /// <param name="folder">The folder under the environment temp directory to store the data</param>
        public static string GetTempDirectory(string folder)
        {
            // The chosen base path is trimmed of surrounding whitespace before use.
            string tempDir = string.Empty;
            try
            {
                // The product-specific variable takes priority over TEMP.
                tempDir = Environment.GetEnvironmentVariable("ONBASETEMP")?.Trim();
                // An unset or whitespace-only variable counts as missing and falls through to the
                // next source.
                if (string.IsNullOrEmpty(tempDir))
                {
                    tempDir = Environment.GetEnvironmentVariable("TEMP")?.Trim();
                    if (string.IsNullOrEmpty(tempDir))
                    {
                        // The system temp path is the last fallback, so a non-empty base path is
                        // always returned.
                        tempDir = Path.GetTempPath();
                    }
                }
            }
            catch (SecurityException)
            {
                // When the environment cannot be read, the system temp path is used instead of
                // failing.
                tempDir = Path.GetTempPath();
            }

            // A null folder makes Path.Combine throw ArgumentNullException, and a rooted folder
            // replaces the base path entirely.
            return Path.Combine(tempDir, folder);
        }

        /// <summary>
        /// Maps a <seealso cref="Microsoft.Extensions.Logging.LogLevel"/>
        /// to a <see cref="System.Diagnostics.TraceLevel"/>.
        /// <para>
        /// The levels are mapped as follows:
        /// <list type="bullet">
        /// <item>
        /// <see cref="Microsoft.Extensions.Logging.LogLevel.Trace"/>
        /// and <see cref="Microsoft.Extensions.Logging.LogLevel.Debug"/>
        /// map to <see cref="System.Diagnostics.TraceLevel.Verbose"/>
        /// </item>
        /// <item>
        /// <see cref="Microsoft.Extensions.Logging.LogLevel.Information"/>
        /// maps to <see cref="System.Diagnostics.TraceLevel.Info"/>
        /// </item>
        /// <item>
        /// <see cref="Microsoft.Extensions.Logging.LogLevel.Warning"/>
        /// maps to <see cref="System.Diagnostics.TraceLevel.Warning"/>
        /// </item>
        /// <item>
        /// <see cref="Microsoft.Extensions.Logging.LogLevel.Error"/>
        /// and <see cref="Microsoft.Extensions.Logging.LogLevel.Critical"/>
        /// map to <see cref="System.Diagnostics.TraceLevel.Error"/>
        /// </item>
        /// <item>
        /// <see cref="Microsoft.Extensions.Logging.LogLevel.None"/>
        /// maps to <see cref="System.Diagnostics.TraceLevel.Off"/>
        /// </item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="level">The level to map</param>
        /// <returns>
        /// The <see cref="System.Diagnostics.TraceLevel"/>
        /// </returns>
        public static TraceLevel LogLevelToTraceLevel(LogLevel level)
        {
            // Any value outside the named cases, including LogLevel.None, maps to TraceLevel.Off.
            switch (level)
            {
                case LogLevel.Trace:
                case LogLevel.Debug:
                    return TraceLevel.Verbose;
                case LogLevel.Information:
                    return TraceLevel.Info;
                case LogLevel.Warning:
                    return TraceLevel.Warning;
                case LogLevel.Error:
                case LogLevel.Critical:
                    return TraceLevel.Error;
                default:
                    return TraceLevel.Off;
            }
        }
    }
}
