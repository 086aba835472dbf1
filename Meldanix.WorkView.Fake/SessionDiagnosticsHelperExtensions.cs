namespace Meldanix.WorkView.Fake
{
    using System;

    /// <summary>
    /// Writes a message under a logging category rather than at a level.
    /// </summary>
    public static class SessionDiagnosticsHelperExtensions
    {
        /// <summary>
        /// Writes the message at the normal level through the session's helper for the category;
        /// the helper itself when it already serves that category or the session has none for it.
        /// </summary>
        public static void WriteToLog(this ISessionDiagnosticsHelper helper, SessionLoggingType loggingType, Func<string> getmessage)
        {
            if (helper == null)
            {
                return;
            }
            ISessionDiagnosticsHelper typedHelper = helper.LoggingType == loggingType ? helper : helper.GetHelper(helper.Session, loggingType);
            (typedHelper ?? helper).WriteToLog(SessionLoggingLevel.Normal, getmessage);
        }
    }
}
