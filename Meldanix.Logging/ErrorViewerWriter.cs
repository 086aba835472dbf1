using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Meldanix.Logging.Core;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    public class ErrorViewerWriter
    {
        private const int SINGLE_FRAME = 1;
        private static long _processId;
        
        static ErrorViewerWriter()
        {
            // The process id is read once and stamped on every error entry.
            _processId = Process.GetCurrentProcess().Id;
        }
        
        /// <summary>
        /// Despite the name, GetCaller compares this against assembly names. Frames from an
        /// assembly with this name are skipped as logging internals.
        /// </summary>
        private const string CURRENT_CLASS = "Meldanix.Logging.Legacy";

        /// <summary>
        /// Error code of the entries written by the workflow system processes. No caller or data
        /// gives it a number of its own, so it is the 0 that general entries carry.
        /// </summary>
        public const int WfSystemProcessSource = 0;

        /// <summary>
        /// Error codes that callers name. No caller or data gives them numbers of their own, so
        /// they carry the 0 of general entries.
        /// </summary>
        public static class EventID
        {
            public const int GeneralException = 0;
        }

        #region Constructors
        public ErrorViewerWriter()
        {
        }
        #endregion

        #region public
        /// <summary>
        /// Writes the error id, and parameters to the error log.
        /// </summary>
        /// <param name="errorCode">The internal error code.</param>
        /// <param name="moduleName">The logic module where the exception was thrown.</param>
        /// <param name="className">The class used to write the error log entry.</param>
        /// <param name="methodName">The method where the exception was thrown.</param>
        /// <param name="message">The message to be written to the error log.</param>
        public static bool Write(int errorCode, string moduleName, string className, string methodName, string message, LogLevel level = LogLevel.Error)
        {
            try
            {
                // No stack is captured here; the module, class and method come from the caller as
                // given, with an empty source file and line 0.
                return Write(moduleName, className, methodName,
                             errorCode, string.Empty, 0, message, Guid.NewGuid(), string.Empty, level, null);
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the error id, and message to the error log.
        /// </summary>
        /// <param name="errorCode">The internal error code.</param>
        /// <param name="message">The message to be written to the error log.</param>
        public static bool Write(int errorCode, string message, LogLevel level = LogLevel.Error)
        {
            try
            {
                // skip a frame because this method already included source information in the
                // call to Write.  Since it has the precise callers information, it will overwrite
                // the values computed in this method.
                return ErrorViewerWriter.Write(errorCode, message, ErrorViewerWriter.SINGLE_FRAME, level);
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }            
        }

        /// <summary>
        /// Writes the message to the error log under a trace category. The category adds no error
        /// code of its own, so the entry carries the 0 of general entries.
        /// </summary>
        /// <param name="category">The trace category of the entry.</param>
        /// <param name="message">The message to be written to the error log.</param>
        public static bool Write(TraceCategory category, string message, LogLevel level = LogLevel.Error)
        {
            try
            {
                // skip this method's frame, as the error-code overload does.
                return ErrorViewerWriter.Write(EventID.GeneralException, message, ErrorViewerWriter.SINGLE_FRAME, level);
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the error id, and message to the error log.  Will include a full stack trace, too.
        /// </summary>
        /// <param name="errorCode">The internal error code.</param>
        /// <param name="message">The message to be written to the error log.</param>
        public static bool Write(int errorCode, string message, bool displayFullStack, LogLevel level = LogLevel.Error)
        {
            try
            {
                bool result = true;
                if (displayFullStack)
                {
                    // Skips this method's own frame, so frame 0 is the direct caller. That caller
                    // is used as is, with no assembly filtering.
                    StackTrace stackTrace = new StackTrace(ErrorViewerWriter.SINGLE_FRAME, true);

                    StackFrame sourceFrame = stackTrace.GetFrame(0);

                    string assemblyName = string.Empty;
                    string namespaceClass = string.Empty;

                    Type callingType = sourceFrame.GetMethod().DeclaringType;
                    if (callingType != null)
                    {
                        assemblyName = callingType.Assembly.GetName().Name;
                        // Uses FullName here, while the skip-frame overload uses the short Name.
                        namespaceClass = callingType.FullName;
                    }

                    result = ErrorViewerWriter.Write(assemblyName, namespaceClass,
                                                     sourceFrame.GetMethod().Name,
                                                     errorCode, sourceFrame.GetFileName(),
                                                     sourceFrame.GetFileLineNumber(),
                                                     message, Guid.NewGuid(), string.Empty, level, stackTrace);
                }
                else
                {
                    // This branch logs at the requested level without a full stack trace.
                    result = ErrorViewerWriter.Write(errorCode, message,
                                                     ErrorViewerWriter.SINGLE_FRAME, level);
                }               
                return result;
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the error id, and message to the error log.
        /// </summary>
        /// <param name="errorCode">The internal error code.</param>
        /// <param name="message">The message to be written to the error log.</param>
        /// <param name="skipFrameCnt">The number of frames to skip over when
        /// looking at the call stack. </param>
        public static bool Write(int errorCode, string message, int skipFrameCnt, LogLevel level = LogLevel.Error)
        {
            try
            {
                // A negative skip count is clamped to 0.
                StackTrace trace = new StackTrace(skipFrameCnt < 0 ? 0 : skipFrameCnt, true);
                StackFrame sourceFrame = GetCaller(trace);
                // DeclaringType can be null for some frames (for example dynamic methods). That
                // throws here, and the catch turns it into false.
                Type callingType = sourceFrame.GetMethod().DeclaringType;

                return Write(callingType.Assembly.GetName().Name, callingType.Name,
                             sourceFrame.GetMethod().Name,
                             errorCode, sourceFrame.GetFileName(),
                             sourceFrame.GetFileLineNumber(),
                             message, Guid.NewGuid(), string.Empty, level, null);
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the error id, and message to the error log.
        /// </summary>
        /// <param name="exception">The exception</param>
        public static bool Write(Exception exception, string errorId = null, LogLevel level = LogLevel.Error)
        {
            try
            {
                // A null exception is allowed here and leaves the message null. The overload below
                // dereferences it and will throw into its catch.
                Logger.ILogger.LogWithExtraValues(level, "error", exception?.ToString(),
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"errorId", errorId}
                    });
                return true;
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the error id, and message to the error log.
        /// </summary>
        /// <param name="exception">The exception</param>
        public static bool Write(Exception exception, bool displayFullStack, string errorId = null, LogLevel level = LogLevel.Error)
        {
            try
            {
                // displayFullStack is not used; the stack is already in exception.ToString().
                Logger.ILogger.LogWithExtraValues(level, "error", exception.ToString(),
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"errorId", errorId}
                    });
                return true;
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }
        #endregion

        #region private
        private static bool Write(string moduleName, string className, string methodName,
                                  long errorCode, string sourceFile, int lineNbr, string message,
                                  Guid guid, string errorId, LogLevel level = LogLevel.Error, StackTrace stack = null)
        {
            // Any method name containing non-alphanumeric characters, such as "<Main>b__0" or
            // ".ctor", is replaced with "Unknown".
            if (methodName == null)
                methodName = "Unknown";

            if (message == null)
                message = string.Empty;

            try
            {
                foreach (char c in methodName)
                {
                    if (!char.IsLetterOrDigit(c))
                    {
                        methodName = "Unknown";
                        break;
                    }
                }

                MessageObject errorMessage = new MessageObject(level, "error", message);
                errorMessage.ThreadId = Thread.CurrentThread.ManagedThreadId;

                errorMessage["Result"] = errorCode;
                errorMessage["Module"] = moduleName;
                errorMessage["Class"] = className;
                errorMessage["Method"] = methodName;
                errorMessage["SourceFile"] = sourceFile;
                errorMessage["SourceLine"] = lineNbr;
                // Severity is always "Error", whatever the level.
                errorMessage["Severity"] = "Error";
                errorMessage["ErrorId"] = errorId;
                errorMessage["Legacy"] = true;
                errorMessage.ProcessId = _processId;

                if (stack != null)
                {
                    errorMessage["Stacktrace"] = stack.ToString();
                }

                // The guid parameter is not used; Guid.Empty makes the public Write generate a
                // fresh Error GUID.
                return Write(errorMessage, Guid.Empty);
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// An empty or default guid is replaced with a new one. The message's profile is forced to
        /// "error" whatever it was built with.
        /// </summary>
        public static bool Write(MessageObject errorMessage, Guid guid = new Guid())
        {
            try
            {
                if (guid == Guid.Empty)
                {
                    guid = Guid.NewGuid();
                }

                errorMessage.Profile = "error";
                errorMessage["Error GUID"] = guid;
                Logger.ILogger.LogMessage(errorMessage);
                return true;
            }
            catch (Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }
        
        public static void WriteMessage(string formattedMessage, params object[] parameters)
        {
            string message = LegacyLoggingUtils.GetMessage(formattedMessage, parameters);
            if (!string.IsNullOrEmpty(message))
            {
                // Skip count 0 still works, because GetCaller skips frames from the logging
                // assembly and lands on the first outside frame.
                Write(0, message, 0, LogLevel.Error);
            }
        }

        public static void WriteMessage(LogLevel level, string formattedMessage, params object[] parameters)
        {
            string message = LegacyLoggingUtils.GetMessage(formattedMessage, parameters);
            if (!string.IsNullOrEmpty(message))
            {
                Write(0, message, 0, level);                
            }
        }

        public static void WriteMessage(LogLevel level, string formattedMessage, int frames, params object[] parameters)
        {
            string message = LegacyLoggingUtils.GetMessage(formattedMessage, parameters);
            if (!string.IsNullOrEmpty(message))
            {
                // The +1 covers this method's own frame on top of what the caller asked to skip.
                Write(0, message, frames + 1, level);
            }
        }

        private static StackFrame GetCaller(StackTrace trace)
        {
            StackFrame[] frames = trace.GetFrames();

            // Returns the first frame outside the logging assembly. If every frame is inside it,
            // frame 0 is used.
            foreach (StackFrame currentFrame in frames)
            {
                if (string.Equals(currentFrame.GetMethod().DeclaringType.Assembly.GetName().Name,
                    ErrorViewerWriter.CURRENT_CLASS) == false)
                {
                    return currentFrame;
                }
            }

            return trace?.GetFrame(0);
        }

        #endregion
    }
}
