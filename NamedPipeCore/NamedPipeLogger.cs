/*
 * Static logging front for the library; every entry goes to the shared logger fetched in the
 * static constructor, under one fixed profile name. The state-based LogMessage picks a message
 * template for the state and passes the caller's text as its argument, at Error level unless told
 * otherwise. The other methods log raw text at Error, Information or Debug level. The static
 * constructor runs on first use and logs a startup line itself.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace NamedPipeCore
{
    public static class NamedPipeLogger
    {
        const string DISCONNECTED = "NamedPipe Disconnected";
        const string PIPE_BROKEN = "NamedPipe Broken";
        const string UNKNOWN = "Unknown NamedPipeCore Error: [{0}]";
        const string STARTFAIL = "NamedPipe failed to connect.  Error: [{0}]";
        const string PUSHFAIL = "NamedPipe failed to send message.  Error: [{0}]";
        const string READFAIL = "NamedPipe failed to read message.  Error: [{0}]";
        const string TIMEDOUT = "NamedPipe operation timed out.  Error: [{0}]";

        const string EVENT_ROLE = "Meldanix Named Pipe Core";
        const string PROFILE = "named-pipe-core";

        internal static ILogger _loggy;

        static NamedPipeLogger()
        {
            _loggy = Logger.ILogger;
            LogInfoMessage("Named Pipe Logger Online");
        }

        public static void LogMessage(NamedPipeStates state, string message, LogLevel logLevel = LogLevel.Error)
        {
            // STARTED and UNKNOWN have no case and keep this template. The DISCONNECTED and
            // PIPE_BROKEN templates have no placeholder, so the caller's text has no slot in them.
            var messageTemplate = UNKNOWN;

            switch (state)
            {
                case NamedPipeStates.DISCONNECTED:
                messageTemplate = DISCONNECTED;
                break;

                case NamedPipeStates.PIPE_BROKEN:
                messageTemplate = PIPE_BROKEN;
                break;

                case NamedPipeStates.PUSHFAIL:
                messageTemplate = PUSHFAIL;
                break;

                case NamedPipeStates.READFAIL:
                messageTemplate = READFAIL;
                break;

                case NamedPipeStates.STARTFAIL:
                messageTemplate = STARTFAIL;
                break;

                case NamedPipeStates.TIMEDOUT:
                messageTemplate = TIMEDOUT;
                break;
            }

            // The message goes in as the template's argument, not as the template itself.
            _loggy.LogWithProfile(logLevel, PROFILE, messageTemplate, message);
        }

        public static void LogMessage(string message)
        {
            _loggy.LogWithProfile(LogLevel.Error, PROFILE, message);
        }

        public static void LogInfoMessage(string message)
        {
            _loggy.LogWithProfile(LogLevel.Information, PROFILE, message);
        }

        public static void LogDebugMessage(string message)
        {
            _loggy.LogWithProfile(LogLevel.Debug, PROFILE, message);
        }
    }
}
