using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Logging
{
    /// <summary>
    /// Provides methods to write a message or an exception to the OnBase Error Viewer.
    /// </summary>
    internal interface ICoreAbsErrorViewerWriter
    {
        /// <summary>
        /// Writes an error message and error code to the OnBase Error Viewer.
        /// </summary>
        /// <param name="errorCode">The error code to use.</param>
        /// <param name="message">The error message to write.</param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        [SuppressMessage(
         "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
         Justification = "Exposes core interface.")]
        bool Write(int errorCode, string message);
        /// <summary>
        /// Writes an Exception to the OnBase Error Viewer.
        /// </summary>
        /// <param name="exception">The exception to write.</param>
        /// <param name="errorId">An optional string that identifies the application or service
        /// responsible for generating the exception.</param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        bool Write(Exception exception, String errorId = null);
        /// <summary>
        /// Writes an error message and error code to the OnBase Error Viewer.
        /// </summary>
        /// <param name="errorCode">The error code to use.</param>
        /// <param name="message">The error message to write.</param>
        /// <param name="displayFullStack">Specifies whether the full stack trace should be displayed.
        /// </param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        [SuppressMessage(
         "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
         Justification = "Exposed public core interface.")]
        bool Write(int errorCode, string message, bool displayFullStack);
        /// <summary>
        /// Writes an error message and error code to the OnBase Error Viewer.
        /// </summary>
        /// <param name="errorCode">The error code to use.</param>
        /// <param name="message">The error message to write.</param>
        /// <param name="skipFrameCnt">How many call stack frames to skip before listing the
        /// originating function of the error.</param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        [SuppressMessage(
         "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
         Justification = "Exposed public core interface.")]
        bool Write(int errorCode, string message, int skipFrameCnt);
        /// <summary>
        /// Writes an Exception to the OnBase Error Viewer.
        /// </summary>
        /// <param name="exception">The exception to write.</param>
        /// <param name="displayFullStack">Specifies whether the full stack trace should be
        /// displayed.</param>
        /// <param name="errorId">An optional string that identifies the application or service
        /// responsible for generating the exception.</param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        bool Write(Exception exception, bool displayFullStack, String errorId = null);
        /// <summary>
        /// Writes an error message and error code to the OnBase Error Viewer.
        /// </summary>
        /// <param name="errorCode">The error code to use.</param>
        /// <param name="moduleName">The name of the module where the error was generated.</param>
        /// <param name="className">The name of the class where the error was generated.</param>
        /// <param name="methodName">The name of the method where the error was generated.</param>
        /// <param name="message">The error message to write.</param>
        /// <returns>Returns whether the write operation succeeded.</returns>
        [SuppressMessage(
         "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
         Justification = "Exposed public core interface.")]
        bool Write(int errorCode, string moduleName, string className, string methodName,
            string message);

        /// <summary>
        /// Formats the message with the parameters, as in string.Format, so literal braces must be
        /// doubled.
        /// </summary>
        void WriteMessage(string formattedMessage, params object[] parameters);
    }
}
