using System;
using System.Globalization;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// ISO 8601 conversions of workflow values (REST calls, JSONPath results) and the normalized
    /// form of the times workflow logs store.
    /// </summary>
    internal static class DateTimeExtensions
    {
        private const string Iso8601DateFormat = "yyyy'-'MM'-'dd";
        private const string Iso8601DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

        private static readonly string[] Iso8601DateTimeFormats =
        {
            Iso8601DateTimeFormat,
            "yyyy'-'MM'-'dd'T'HH':'mm':'ssK",
            "yyyy'-'MM'-'dd'T'HH':'mmK",
        };

        /// <summary>
        /// A date alone, such as 2024-03-01.
        /// </summary>
        public static bool TryFromIso8601DateString(this string value, out DateTime date)
        {
            return DateTime.TryParseExact(value, Iso8601DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        /// <summary>
        /// A date and time, such as 2024-03-01T13:45:00Z; an offset or Z sets the kind, none leaves
        /// the time unspecified.
        /// </summary>
        public static bool TryFromIso8601DateTimeString(this string value, out DateTime dateTime)
        {
            return DateTime.TryParseExact(value, Iso8601DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateTime);
        }

        public static string ToIso8601DateString(this DateTime date)
        {
            return date.ToString(Iso8601DateFormat, CultureInfo.InvariantCulture);
        }

        public static string ToIso8601DateTimeString(this DateTime dateTime)
        {
            return dateTime.ToString(Iso8601DateTimeFormat, CultureInfo.InvariantCulture);
        }

        extension(DateTime dateTime)
        {
            /// <summary>
            /// The time cut to whole seconds, the precision the workflow log rows hold, so a stored
            /// time compares equal to the one read back.
            /// </summary>
            public DateTime NormalizedDateTime => new DateTime(dateTime.Ticks - dateTime.Ticks % TimeSpan.TicksPerSecond, dateTime.Kind);
        }
    }
}
