using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.ServiceProcess;


using Meldanix.Logging;

namespace Meldanix.Common.MedicalRecords.IHE
{
	/// <summary>
	/// Static utility class for writing IHE messages.
	/// </summary>
    public static class IHEWriter
    {
#pragma warning disable RS0030
        /// <summary>
        /// Writes the passed error message to the IHE Log.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public static void WriteError([Localizable(false)]string message)
        {
            // Each public writer swallows every exception, so a logging failure never reaches the
            // caller.
            try
			{
			    // The skip count of 1 assumes this method calls the string overload directly, so
			    // the recorded frame is the code that called WriteError.
			    CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Error, message, 1);
			}
			catch //Supresss
			{
			}
        }

        /// <summary>
        /// Writes the passed error message to the IHE Log.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public static void WriteError(FormattableString message)
        {
            try
            {
                CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Error, message, 1);
            }
            catch //Supresss
            {
            }
        }

        /// <summary>
        /// Writes the passed error message to the IHE Log.
        /// </summary>
        /// <param name="exception">Exception to log</param>
        /// <param name="displayStack">Whether or not the stack should be written.</param>
        public static void WriteError(Exception exception, bool displayStack = true)
        {
            try
            {
                // Walks the inner exception chain outermost first. It writes each message and,
                // when displayStack is true, its stack trace as a separate entry. A null exception
                // writes nothing.
                Exception e = exception;
                while (e != null)
                {
                    CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Error, e.Message, 1);
                    if (displayStack)
                        CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Error, e.StackTrace, 1);

                    e = e.InnerException;
                }
            }
            catch //Supresss
            {
            }
        }

        /// <summary>
        /// Writes the passed warning message to the IHE Log.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public static void WriteWarning([Localizable(false)]string message)
        {
            try
            {
                CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Warning, message, 1);
            }
            catch //Supresss
            {
            }
        }

        /// <summary>
        /// Writes the passed info message to the IHE Log.
        /// </summary>
        /// <param name="formattableString">Formattable message to log.</param>
        public static void WriteInfo(FormattableString formattableString)
        {
            try
            {
                CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Information, formattableString, 1);
            }
            catch //Supresss
            {
            }
        }

        /// <summary>
        /// Writes the passed debug message to the IHE Log.
        /// </summary>
        /// <param name="formattableString">Formattable message to log.</param>
        public static void WriteDebug(FormattableString formattableString)
        {
            try
            {
                CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Debug, formattableString, 1);
            }
            catch //Supresss
            {
            }
        }

        /// <summary>
        /// Writes the passed debug message to the IHE Log.
        /// </summary>
        /// <param name="buildErrorMessage">Function that creates the debug message to log.</param>
        public static void WriteDebug(Func<string> buildErrorMessage)
        {
            try
            {
                // The builder runs inside the try even when Debug is below the minimum level, and
                // any exception it throws is suppressed.
                CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel.Debug, buildErrorMessage(), 1);
            }
            catch //Supresss
            {
            }
        }

        private static void CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel type, string message, int skipFrameCount)
        {
            // Entries below Logger.MinimumLevel are dropped before the stack is captured.
            if (type >= Logger.MinimumLevel)
            {
                //skip IHEWriter, Writeerror
                StackFrame frame = new StackTrace(skipFrameCount + 1, true).GetFrame(0);

                // After skipping skipFrameCount + 1 frames, frame 0 is taken as the caller. Each
                // added wrapper between the caller and this method shifts the recorded module,
                // class and method by one level.
                Type declaringType = frame.GetMethod().DeclaringType;
                // Include information about calling module, class, and method.
                string moduleName = declaringType.Assembly.GetName().Name;

                // Module holds the declaring type's assembly short name, without version.
                var mo = new MessageObject(type, "ihe", message);
                mo["Module"] = moduleName;
                mo["Class"] = declaringType.Name;
                mo["Method"] = frame.GetMethod().Name;
                Logger.ILogger.LogMessage(mo);
            }
        }

        private static void CreateAndWriteIHEMessage(Microsoft.Extensions.Logging.LogLevel type, FormattableString message, int skipFrameCount)
        {
            // Invariant culture keeps numbers and dates in the log independent of the user's
            // locale, so 1.5 is written "1.5", not "1,5".
            CreateAndWriteIHEMessage(type, message.ToString(System.Globalization.CultureInfo.InvariantCulture), skipFrameCount + 1);
        }
#pragma warning restore RS0030
    }
}
