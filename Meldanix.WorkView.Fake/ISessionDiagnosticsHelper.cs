/*
 * Declares a contract for writing session-bound diagnostic messages gated by numeric minimum
 * levels, given either as format strings with parameters or as Func<string> producers, and for
 * getting a helper bound to another session and logging type.
 */
namespace Meldanix.WorkView.Fake
{
    using System;


    public interface ISessionDiagnosticsHelper
    {
        string DataSourceName { get; set; }
        bool IncludeSensitiveLogging { get; }
        bool Logging { get; }
        long LoggingLevel { get; }
        SessionLoggingType LoggingType { get; }
        long SecuredLoggingLevel { get; }
        ISession Session { get; }
        /// <summary>
        /// Because it returns an Exception, a call can sit directly inside a throw statement;
        /// minLevel defaults to 1 when omitted.
        /// </summary>
        Exception LogException(Exception ex, long minLevel = 1L);
        void WriteToAll(long minLevel, string message, params object[] parameters);
        void WriteToLog(long minlevel, Func<string> getmessage);
        void WriteToLog(long minlevel, SessionDiagnosticsLogOptions options, Func<string> getmessage);
        void WriteToLog(string message, params object[] parameters);
        ISessionDiagnosticsHelper GetHelper(ISession session, SessionLoggingType loggingType);
    }
}
