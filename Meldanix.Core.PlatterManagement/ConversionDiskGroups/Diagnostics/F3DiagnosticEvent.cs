/*
 * Holds one timed step: its start and end times, its step type, and an optional structured message
 * with the names of that message's placeholder values.
 */
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class F3DiagnosticEvent
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public TimeSpan ElapsedTime => End - Start;

        public F3DiagnosticEventType EventType { get; set; }

        public string StructuredLogMessage { get; set; }

        public string[] FormatKeyNames { get; set; }
    }
}
