/*
 * Collects the timed steps of one diagnostic run and turns them into a context for logging.
 * BeginDiagnostic resets the state and records the start time. Each PerformDiagnosticAction call
 * times an action and stores an event tagged with its call order. EndDiagnostic measures the total
 * duration and returns the events ordered by that tag. The builder holds one run at a time; calls
 * made without BeginDiagnostic use the empty header, an empty context and a default start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class F3DiagnosticsBuilder
    {
        private static readonly string[] EmptyStringArgsArray = Array.Empty<string>();
        private readonly string _logProfileName;
        private readonly DateTimeProvider _dateTimeProvider;
        private DateTime _diagnosticStart;
        /// <summary>
        /// The next order number to give an event. It is taken before the action runs, so an outer
        /// call gets a lower number than any call nested inside its action.
        /// </summary>
        private int _eventIndex;

        private string HeaderTemplate { get; set; } = string.Empty;

        private string[] HeaderFormatKeys = EmptyStringArgsArray;

        private Dictionary<string, object> ExternalContext { get; set; } = new Dictionary<string, object>();

        private List<IndexedEvent> Events { get; set; } = new List<IndexedEvent>();

        public F3DiagnosticsBuilder(string logProfileName, DateTimeProvider dateTimeProvider)
        {
            _logProfileName = logProfileName;
            _dateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Stores the caller's dictionary by reference. It becomes the context's ExternalContext
        /// and the starting set of log message values.
        /// </summary>
        public void BeginDiagnostic(string structuredHeaderMessage, string[] headerFormatKeys, Dictionary<string, object> externalContext)
        {
            HeaderTemplate = structuredHeaderMessage;
            HeaderFormatKeys = headerFormatKeys;
            ExternalContext = externalContext;
            Events = new List<IndexedEvent>();
            _eventIndex = 0;
            _diagnosticStart = _dateTimeProvider.GetCurrentDateTime();
        }

        public virtual void PerformDiagnosticAction(F3DiagnosticEventType eventType, Action timedAction)
        {
            PerformDiagnosticAction(eventType, string.Empty, EmptyStringArgsArray, timedAction);
        }

        public virtual void PerformDiagnosticAction(F3DiagnosticEventType eventType, string logMessage, Action timedAction)
        {
            PerformDiagnosticAction(eventType, logMessage, EmptyStringArgsArray, timedAction);
        }

        public virtual void PerformDiagnosticAction(F3DiagnosticEventType eventType, string structuredLogMessage, string[] formatKeyNames, Action timedAction)
        {
            int eventIndex = _eventIndex;
            _eventIndex++;
            DateTime startTime = _dateTimeProvider.GetCurrentDateTime();
            // If the action throws, the exception propagates, no event is stored, and the order
            // number already taken is skipped.
            timedAction.Invoke();
            DateTime endTime = _dateTimeProvider.GetCurrentDateTime();
            var newEvent = new IndexedEvent
            {
                EventIndex = eventIndex,
                Event = new F3DiagnosticEvent
                {
                    Start = startTime,
                    End = endTime,
                    EventType = eventType,
                    StructuredLogMessage = structuredLogMessage,
                    FormatKeyNames = formatKeyNames,
                },
            };
            Events.Add(newEvent);
        }

        public F3DiagnosticsContext EndDiagnostic()
        {
            TimeSpan totalDiagnosticsDuration = _dateTimeProvider.GetCurrentDateTime() - _diagnosticStart;
            // A nested action finishes and is added before its outer one, so sorting restores
            // start order. For example, outer index 0 and inner index 1 are stored as [1, 0] and
            // sorted to [0, 1].
            Events.Sort((a, b) => a.EventIndex.CompareTo(b.EventIndex));
            return new F3DiagnosticsContext
            {
                LogProfileName = _logProfileName,
                ExternalContext = ExternalContext,
                HeaderTemplate = HeaderTemplate,
                HeaderFormatKeys = HeaderFormatKeys,
                TotalDiagnosticDuration = totalDiagnosticsDuration,
                Events = Events.Select(e => e.Event).ToList(),
            };
        }

        private class IndexedEvent
        {
            public int EventIndex { get; set; }

            public F3DiagnosticEvent Event { get; set; }
        }
    }
}
