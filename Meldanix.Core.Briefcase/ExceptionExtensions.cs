using System;
using Meldanix.Logging;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Writes an exception the briefcase caught and went on past to the error log.
    /// </summary>
    internal static class ExceptionExtensions
    {
        internal static void Write(this Exception exception)
        {
            ErrorViewerWriter.Write(exception);
        }
    }
}
