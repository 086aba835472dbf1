using System;

namespace Meldanix
{
    /// <summary>
    /// The epoch count of a date in the extension form callers write.
    /// </summary>
    public static class DateTimeEpochExtensions
    {
        /// <summary>
        /// The date as seconds since 1 January 1970, as <see cref="BelviZaEmptyTime.ToEpochTime"/> counts them.
        /// </summary>
        public static long ToEpochTime(this DateTime value)
        {
            return BelviZaEmptyTime.ToEpochTime(value);
        }
    }
}
