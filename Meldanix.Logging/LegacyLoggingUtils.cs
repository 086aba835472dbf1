/*
 * Turns a format string and its arguments into one message, yielding an empty string when the
 * message is null or formatting throws, which the error writers treat as nothing to log.
 */
using System;
using Meldanix.Logging.Core;

namespace Meldanix.Logging
{
    public static class LegacyLoggingUtils
    {
        public static string GetMessage(string message, params object[] parameters)
        {
            string formattedMessage = string.Empty;
            try
            {
                if (message != null)
                {
                    // Without arguments the text passes through unformatted, so stray braces in it
                    // cannot throw.
                    formattedMessage = (parameters != null && parameters.Length > 0)
                        ? string.Format(message, parameters)
                        : message;
                }
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(@"Failed to format: string " + message + ex);
            }

            return formattedMessage;
        }
    }
}
