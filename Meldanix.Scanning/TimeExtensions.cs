using System;
using System.Collections.Generic;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Helper extensions for working with <see cref="TimeSpan"/>.
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// Divide the time span by the specified value.
        /// </summary>
        /// <param name="span">The time span.</param>
        /// <param name="dividend">The value to divide by.</param>
        /// <returns>The divided time span.</returns>
        public static TimeSpan DividedBy(this TimeSpan span, decimal dividend)
        {
            // The value is divided in decimal and then rounded to whole ticks; for example 10
            // ticks divided by 4 gives 2.5, which rounds to 2. Zero throws DivideByZeroException.
            return new TimeSpan(Convert.ToInt64(span.Ticks / dividend));
        }

        /// <summary>
        /// Sum the time spans selected from each element of the collection.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="source">The collection.</param>
        /// <param name="selector">The selector for the time span of each element.</param>
        /// <returns>The total time span.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="selector"/> is <see langword="null"/>.</exception>
        public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (selector == null)
            {
                throw new ArgumentNullException(nameof(selector));
            }

            // Ticks are summed as a long with no overflow check, so a huge total wraps around
            // silently. An empty source gives TimeSpan.Zero.
            var totalTicks = 0L;
            foreach (var item in source)
            {
                var span = selector(item);
                totalTicks += span.Ticks;
            }

            return new TimeSpan(totalTicks);
        }

        /// <summary>
        /// Average the time spans selected from each element of the collection.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="source">The collection.</param>
        /// <param name="selector">The selector for the time span of each element.</param>
        /// <returns>The average time span.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="selector"/> is <see langword="null"/>.</exception>
        public static TimeSpan Average<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (selector == null)
            {
                throw new ArgumentNullException(nameof(selector));
            }

            // The tick total is not checked for overflow, as in Sum.
            var totalTicks = 0L;
            var count = 0L;
            foreach (var item in source)
            {
                var span = selector(item);
                totalTicks += span.Ticks;
                count++;
            }

            // Division is done in floating point, so an empty source gives 0 / 0 = NaN and
            // Convert.ToInt64 throws. For example, spans of 1, 2 and 4 ticks give 7 / 3 = 2.33,
            // which rounds to 2 ticks.
            return new TimeSpan(Convert.ToInt64(totalTicks / Convert.ToDouble(count)));
        }
    }
}
