/*
 * Adds level-named write methods to ITraceWriter that take interpolated strings as
 * FormattableString. The template and its arguments therefore reach the writer separately instead
 * of as one preformatted string. Each method maps to a Microsoft.Extensions.Logging LogLevel, and
 * a null message is dropped.
 */
using Meldanix.Common;
using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.Epic.Logging
{
    internal static class ITraceWriterExtensions
    {
        internal static void Write(this ITraceWriter writer, LogLevel traceLevel, string category, FormattableString message)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            writer.WriteInternal(traceLevel, category, message);
        }

        internal static void WriteVerbose(this ITraceWriter writer, string category, FormattableString message)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            // Verbose maps to LogLevel.Trace, the lowest level.
            writer.WriteInternal(LogLevel.Trace, category, message);
        }

        internal static void WriteInfo(this ITraceWriter writer, string category, FormattableString message)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            writer.WriteInternal(LogLevel.Information, category, message);
        }

        internal static void WriteWarning(this ITraceWriter writer, string category, FormattableString message)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            writer.WriteInternal(LogLevel.Warning, category, message);
        }

        internal static void WriteError(this ITraceWriter writer, string category, FormattableString message)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            writer.WriteInternal(LogLevel.Error, category, message);
        }

        private static void WriteInternal(this ITraceWriter writer, LogLevel traceLevel, string category, FormattableString message)
        {
            if (message == null)
            {
                return;
            }
            // Format keeps numbered placeholders. For example, $"Invalid Facility ID '{id}'"
            // arrives as "Invalid Facility ID '{0}'" with id as the only argument.
            writer.Write(traceLevel, category, message.Format, message.GetArguments());
        }
    }
}
