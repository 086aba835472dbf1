/*
 * Schedules time-based cache refreshes from a configured list of UTC times of day.
 * getUTCTimeSpanList turns the configuration string into TimeSpans, and
 * calculateNextRefreshMinutes takes that list and returns the number of minutes until the nearest
 * of those times.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Integrations.LOBBroker.Common
{
    public static class TimeBasedCacheRefreshUtility
    {
        internal static double calculateNextRefreshMinutes(List<TimeSpan> utcConfiguredTimeSpanList, LOBBrokerRefreshableCacheBase cachedOperation)
        {
            List<double> configuredRefreshIntervals = new List<double>(); //Collection of Refresh intervals in minutes.

            foreach (TimeSpan timeSpan in utcConfiguredTimeSpanList)
            {
                // This gives the minutes from the current UTC time of day to this slot; a slot one
                // minute or less ahead, or already past, is moved to the same time tomorrow.
                // Example: at 10:00 with slots 09:00 and 14:30, 09:00 gives -60 and becomes 1380,
                // while 14:30 gives 270, so 270 is returned.
                double configuredRefreshInterval = (timeSpan - DateTime.UtcNow.TimeOfDay).TotalMinutes;
                if (configuredRefreshInterval > 1)
                {
                    // To execute after 1 minute but after the startup.
                    configuredRefreshIntervals.Add(configuredRefreshInterval);
                }
                else
                {
                    configuredRefreshInterval = (timeSpan.Add(new TimeSpan(24, 0, 0))
                        - DateTime.UtcNow.TimeOfDay).TotalMinutes;
                    configuredRefreshIntervals.Add(configuredRefreshInterval);
                }
            }

            configuredRefreshIntervals.Sort();

            // An empty list returns 0.
            return configuredRefreshIntervals.FirstOrDefault();
        }

        /// <summary>
        /// Splits the strings with comma and converts to list of <see cref="TimeSpan"/>.
        /// </summary>
        /// <param name="utcRefreshTime"></param>
        /// <returns></returns>
        internal static List<TimeSpan> getUTCTimeSpanList(string utcRefreshTime)
        {
            List<string> utcRefreshTimes = utcRefreshTime.Split(',').ToList();

            List<TimeSpan> utcConfiguredTimeSpanList = new List<TimeSpan>();

            string format = @"HH\:mm\:ss";
            DateTime parsedTime;
            foreach (string timespan in utcRefreshTimes)
            {
                // Each entry must be exactly 24-hour HH:mm:ss with no spaces around it, so
                // "02:00:00, 14:00:00" rejects the second entry; each rejected entry is logged and
                // skipped.
                if (DateTime.TryParseExact(timespan, format, null,
                    System.Globalization.DateTimeStyles.None, out parsedTime))
                {
                    utcConfiguredTimeSpanList.Add(parsedTime.TimeOfDay);
                }
                else
                {
                    LOBBrokerLogger.Instance.LogError($"Cache refresh time '" + timespan + "' is not in the proper format, cache will not be refreshed at that time.");
                }
            }
            return utcConfiguredTimeSpanList;
        }
    }
}
