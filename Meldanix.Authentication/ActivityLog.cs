/*
 * Writes messages to the trace output under a named trace switch, and also to the Windows event
 * log when the authentication configuration sets Logging to "on". The switch and the on/off choice
 * are read once in the static constructor and shared by every instance. Each instance only decides
 * which event source its entries go to.
 */
namespace Meldanix.Authentication
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public class ActivityLog
    {
        private string _eventSource;

        private static readonly TraceSwitch _traceSwitch;
        private static bool _eventLogEnabled;

        static ActivityLog()
        {
            // for details on how to enable trace file level see:
            // https://docs.microsoft.com/en-us/dotnet/framework/debug-trace-profile/how-to-use-the-switch-class
            _traceSwitch = new TraceSwitch("Meldanix.Authentication.TraceSwitch", "Meldanix.Authentication.TraceSwitch");
            _eventLogEnabled = false;

            var authenticationSection = Legacy.AuthenticationManager.GetConfig();

            if (authenticationSection != null)
            {
                // The comparison ignores case, so "ON" also enables logging; a missing section
                // leaves it off.
                _eventLogEnabled = string.Compare(authenticationSection.Properties["Logging"], "on", true,
                    CultureInfo.InvariantCulture) == 0;
            }
        }

        public ActivityLog(string eventSourceName)
        {
            if (EventLogEnabled)
            {
                createEventSource(eventSourceName);
            }
        }

        private void createEventSource(string eventSourceName)
        {
            _eventSource = eventSourceName;

            try
            {
                if (!EventLog.SourceExists(eventSourceName))
                {
                    EventLog.CreateEventSource(eventSourceName, "Application");
                }
            }
            catch (Exception ex)
            {
                // If the source cannot be checked or created, entries fall back to the
                // "Application" source and the failure is recorded there.
                _eventSource = "Application";
                EventLog.WriteEntry(_eventSource,
                    $"Unable to create Event Source '{eventSourceName}'. Defaulting to event source 'Application'.\n\n{ex.Message}");
            }
        }

        public bool EventLogEnabled => _eventLogEnabled;

        public void Write(string message)
        {
            // TraceLevel.Off is the lowest level, so this message is always traced, whatever the
            // switch is set to.
            this.WriteIf(TraceLevel.Off, message);
        }

        public void WriteIf(TraceLevel minimumLevel, string message)
        {
            Trace.WriteLineIf(_traceSwitch.Level >= minimumLevel, message);

            if (EventLogEnabled)
            {
                // Splits a long message into several entries of at most 31839 UTF-16 bytes each,
                // looping until nothing is left. A short message is written whole in one pass.
                while (Encoding.Unicode.GetByteCount(message) > 0)
                {
                    int messageIdx = message.Length;

                    if (Encoding.Unicode.GetByteCount(message) > 31839)
                    {
                        var bytes = Encoding.Unicode.GetBytes(message).Take(31839).ToArray();
                        // Cuts at the last space within the byte limit so words stay whole; that
                        // space then begins the next entry.
                        messageIdx = Encoding.Unicode.GetString(bytes).LastIndexOf(' ');

                        if (messageIdx <= 0)
                        {
                            // With no space past the start, the cut falls at 31839 / 2 = 15919
                            // characters.
                            messageIdx = bytes.Length / 2;
                        }
                    }

                    EventLog.WriteEntry(_eventSource, message.Substring(0, messageIdx));
                    message = message.Substring(messageIdx);
                }
            }
        }
    }
}
