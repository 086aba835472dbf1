using System;
using System.Globalization;

namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// Formatting shared by the mail metadata readers.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// A date as text with its offset from UTC, for example "2024-03-05T14:07:09-05:00"; a date
        /// of unspecified kind is taken as local time.
        /// </summary>
        public static string ToOffsetString(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
        }
    }
}
