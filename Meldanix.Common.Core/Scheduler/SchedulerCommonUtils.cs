using System;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Date and progress helpers shared by the scheduler and its tasks. The scheduler stores its
    /// dates in UTC; reports and filters convert them to and from the user's time zone.
    /// </summary>
    public static class SchedulerCommonUtils {
        /// <summary>Converts a date in the given time zone to UTC.</summary>
        public static DateTime LocalToUTCDateTime(this DateTime localDateTime, TimeZoneInfo timeZoneInfo) {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(localDateTime, DateTimeKind.Unspecified), timeZoneInfo ?? TimeZoneInfo.Local);
        }

        /// <summary>Converts a UTC date to the given time zone.</summary>
        public static DateTime UTCToLocalDateTime(this DateTime utcDateTime, TimeZoneInfo timeZoneInfo) {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc), timeZoneInfo ?? TimeZoneInfo.Local);
        }

        /// <summary>
        /// Hands the progress of a task's part, reported as a derived progress type, on to the
        /// task's own progress.
        /// </summary>
        public static IProgress<T> CreateProgressAdapter<T>(IProgress<ExecuteTaskProgressInfo> progress) where T : ExecuteTaskProgressInfo {
            return progress == null ? null : new ProgressAdapter<T>(progress);
        }

        /// <summary>A time of day on the platform's empty date, as the scheduler stores times.</summary>
        public static DateTime CreateDateTimeFromTime(int hours, int minutes) {
            return BelviZaEmptyTime.Value.Date.AddHours(hours).AddMinutes(minutes);
        }

        private sealed class ProgressAdapter<T> : IProgress<T> where T : ExecuteTaskProgressInfo {
            private readonly IProgress<ExecuteTaskProgressInfo> _progress;

            public ProgressAdapter(IProgress<ExecuteTaskProgressInfo> progress) {
                _progress = progress;
            }

            public void Report(T value) {
                _progress.Report(value);
            }
        }
    }
}
