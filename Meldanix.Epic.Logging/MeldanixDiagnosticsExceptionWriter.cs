/*
 * Sends an exception and a message to ErrorViewerWriter as separate entries, skipping a null
 * exception or a blank message, so either one can be passed alone.
 */
using System;
using Meldanix.Logging;

namespace Meldanix.Epic.Logging
{
    internal sealed class MeldanixDiagnosticsExceptionWriter : IExceptionWriter
    {
        public void WriteException(Exception exception, string message)
        {
            if (exception != null)
            {
                ErrorViewerWriter.Write(exception);
            }

            if (!string.IsNullOrWhiteSpace(message))
                ErrorViewerWriter.WriteMessage(message);
        }
    }
}
