/*
 * Static helpers that pass dictionaries of string fields to the Meldanix Logger. Audit events go
 * through the audit logger, and profile entries become MessageObjects logged through
 * Logger.ILogger. Each write method swallows any exception, so a logging failure never reaches the
 * caller.
 */
using System;
using System.Collections.Generic;
using Meldanix.Logging.Audit;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Wrapper
{
    public class WrappedLogger
    {
        /// <summary>
        /// Static, but set only by the instance constructor, so LoggingEnabled stays false until a
        /// WrappedLogger is created, and each new instance re-reads Logger.MinimumLevel.
        /// </summary>
        static private bool _enabled;
        public WrappedLogger()
        {            
            _enabled = (Logger.MinimumLevel == LogLevel.Trace);
        }

        public static bool LoggingEnabled => _enabled;

        public static void WriteAuditEvent(Dictionary<string, string> fields)
        {
            try
            {
                AuditMessage auditMessage = Logger.AuditLogger.CreateAuditMessage(null);
                foreach (KeyValuePair<string, string> field in fields)
                {
                    var val = field.Value;
                    var key = field.Key;

                    // Date-times should be saved as ISO8601 strings. If the log date can be successfully parsed
                    // as a date-time, format it before sending to the logger. Otherwise, prepend the key with an
                    // underscore so that the log provider will send it as a plain string.
                    if (string.Equals(field.Key, "logdate", StringComparison.Ordinal))
                    {
                        ApplyIsoDateFormat(ref val, ref key);
                    }

                    auditMessage[key] = val;
                }

                Logger.AuditLogger.WriteSuccess(auditMessage);
            }
            catch
            {
                // Suppress errors
            }
        }

        /// <summary>
        /// Rewrites the value in place to a round-trip form with seven fractional digits and the
        /// offset. If parsing fails, the value is left as it is and the key gains a leading
        /// underscore, so "logdate" becomes "_logdate".
        /// </summary>
        private static void ApplyIsoDateFormat(ref string newVal, ref string newKey)
        {
            DateTimeOffset dateTimeOffset;
            if (DateTimeOffset.TryParse(newVal, out dateTimeOffset))
            {
                newVal = dateTimeOffset.ToString("yyyy-MM-ddTHH:mm:ss.fffffffK");
                return;
            }

            newKey = "_" + newKey;
        }

        public static void WriteProfile(string profile, Dictionary<string, string> fields)
        {
            try
            {
                // Always logged at Trace with empty message text, so the fields carry the whole
                // content.
                MessageObject message = new MessageObject(LogLevel.Trace, profile, "");
                foreach (KeyValuePair<string, string> field in fields)
                {
                    message[field.Key] = field.Value;
                }

                Logger.ILogger.LogMessage(message, null);
            }
            catch
            {
                // Suppress errors
            }
        }

        public static void WriteProfile(int loglevel, string profile, Dictionary<string, string> fields)
        {
            try
            {
                // Enum.ToObject does not check the number, so a loglevel outside LogLevel's
                // defined values still becomes a LogLevel.
                MessageObject message = new MessageObject((LogLevel)Enum.ToObject(typeof(LogLevel), loglevel),
                    profile, "");
                foreach (KeyValuePair<string, string> field in fields)
                {
                    message[field.Key] = field.Value;
                }

                Logger.ILogger.LogMessage(message, null);
            }
            catch
            {
                // Suppress errors
            }
        }

        /// <summary>
        /// Delegates entirely to Logger.CloseLoggers.
        /// </summary>
        public static void Flush()
        {
            Logger.CloseLoggers();
        }
    }
}
