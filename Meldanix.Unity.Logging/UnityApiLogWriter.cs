using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging
{
    /// <summary>
    /// Static class for logging messages that can only be seen using the Script Diagnostics Utility.
    /// </summary>
    [Obsolete("The class has been moved into Unity Script Framework.")]
    internal static class UnityApiLogWriter
    {
        private const string ShowAlwaysSeverity = "Show Always";
        /// <summary>
        /// One lock for all callers keeps a multi-frame exception from interleaving with other
        /// writes.
        /// </summary>
        private static object LockToken { get; } = new object();

        /// <summary>
        /// A single shared writer, so all messages from this class share one local sequence number.
        /// </summary>
        private static ProfileWriter Writer { get; } = new ProfileWriter(MessageType.Unity);

        /// <summary>
        /// Writes the specified message.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        public static void Write(string messageText)
        {
            // This overload does not format, so braces in the text are kept as written.
            Write(CreateUnityMessage(
                messageText));
        }

        /// <summary>
        /// Writes the specified message.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public static void Write(string format, params object[] args)
        {
            // Uses the current culture, so numbers and dates in args follow the user's settings.
            Write(CreateUnityMessage(string.Format(CultureInfo.CurrentCulture, format, args)));
        }

        /// <summary>
        /// Writes the specified exception.
        /// </summary>
        /// <param name="exception">The exception to write</param>
        public static void Write(Exception exception)
        {
            Write(CreateUnityMessages(exception));
        }

        private static UnityMessage CreateUnityMessage(string messageText)
        {
            UnityMessage message = new UnityMessage();
            message.Severity = ShowAlwaysSeverity;
            message.MessageText = messageText;
            return message;
        }

        private static UnityMessage CreateUnityMessage(string messageText, StackFrame stackFrame)
        {
            UnityMessage message = new UnityMessage();
            message.Severity = ShowAlwaysSeverity;
            message.MessageText = messageText;

            // Frames with no method, or a method with no declaring type, leave these fields
            // unset.
            MethodBase methodBase = stackFrame.GetMethod();
            message.Class = methodBase?.DeclaringType?.FullName;
            message.Method = methodBase?.Name;
            // Returns zero when no symbol file supplies line information.
            message.SourceLine = stackFrame.GetFileLineNumber();

            return message;
        }

        private static UnityMessage[] CreateUnityMessages(Exception exception)
        {
            // Skip zero frames and request file information so source line numbers can be filled
            // in.
            StackTrace stackTrace = new StackTrace(exception, 0, true);
            // An exception that was never thrown has no frames and produces an empty array, so
            // nothing is written.
            UnityMessage[] messages = new UnityMessage[stackTrace.FrameCount];
            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                // Only the first frame carries the exception text; the rest add stack location
                // only.
                string message = i == 0 ? exception.Message : string.Empty;
                StackFrame stackFrame = stackTrace.GetFrame(i);
                messages[i] = CreateUnityMessage(message, stackFrame);
            }

            return messages;
        }

        private static void Write(IMessage message)
        {
            lock (LockToken)
            {
                Writer.Write(message);
            }
        }

        private static void Write(System.Collections.Generic.IEnumerable<IMessage> messages)
        {
            lock (LockToken)
            {
                // Messages go one at a time through the single Write path, each with its own
                // sequence number.
                foreach (var message in messages)
                {
                    Writer.Write(message);
                }
            }
        }
    }
}
