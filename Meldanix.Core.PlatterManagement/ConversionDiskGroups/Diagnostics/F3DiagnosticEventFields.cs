/*
 * Derives the log field names for one event type: a display name, plus Start, End and Duration
 * keys built by appending a suffix to the enum name.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class F3DiagnosticEventFields
    {
        private const string StartDateTimeSuffix = "Start";
        private const string EndDateTimeSuffix = "End";
        private const string DurationSuffix = "Duration";

        public F3DiagnosticEventFields(F3DiagnosticEventType f3Event, string displayName)
        {
            EventName = displayName;
            // For StoreResults this gives StoreResultsStart, StoreResultsEnd and
            // StoreResultsDuration, which become keys in the log message context.
            Start = f3Event.ToString() + StartDateTimeSuffix;
            End = f3Event.ToString() + EndDateTimeSuffix;
            Duration = f3Event.ToString() + DurationSuffix;
        }

        public string EventName { get; private set; }

        public string Start { get; private set; }

        public string End { get; private set; }

        public string Duration { get; private set; }
    }
}
