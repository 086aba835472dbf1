/*
 * Adapts the static ErrorViewerWriter to the IErrorViewerWriter interface, so code that holds the
 * interface reaches the static writer. Each Write overload forwards its arguments unchanged and in
 * the same order, and returns the static method's result; WriteMessage forwards without a log
 * level and returns nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.PlatterManagement.Core.Logging
{
    /// <summary>
    /// Every overload logs at Error level.
    /// </summary>
    [ExcludeFromCodeCoverage] // Wrapper, nothing to test
    internal class PMErrorViewerWriter : IErrorViewerWriter
    {
        public bool Write(int errorCode, string message)
        {
            return ErrorViewerWriter.Write(errorCode, message, LogLevel.Error);
        }

        public bool Write(int errorCode, string message, bool displayFullStack)
        {
            return ErrorViewerWriter.Write(errorCode, message, displayFullStack, LogLevel.Error);
        }

        public bool Write(int errorCode, string message, int skipFrameCnt)
        {
            return ErrorViewerWriter.Write(errorCode, message, skipFrameCnt, LogLevel.Error);
        }

        public bool Write(int errorCode, string moduleName, string className, string methodName, string message)
        {
            return ErrorViewerWriter.Write(errorCode, moduleName, className, methodName, message, LogLevel.Error);
        }

        /// <summary>
        /// errorId defaults to null and is passed through as it is, so the static writer decides
        /// what a missing id means.
        /// </summary>
        public bool Write(System.Exception exception, string errorId = null)
        {
            return ErrorViewerWriter.Write(exception, errorId, LogLevel.Error);
        }

        public bool Write(System.Exception exception, bool displayFullStack, string errorId = null)
        {
            return ErrorViewerWriter.Write(exception, displayFullStack, errorId, LogLevel.Error);
        }

        /// <summary>
        /// Unlike the Write overloads, no level is passed here, so the level is whatever the static
        /// WriteMessage applies.
        /// </summary>
        public void WriteMessage(string formattedMessage, params object[] parameters)
        {
            ErrorViewerWriter.WriteMessage(formattedMessage, parameters);
        }
    }
}
