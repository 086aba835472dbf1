/*
 * Writes a formatted message to a log and returns the format arguments. The first parameter is a
 * composite format string, and any further parameters fill its placeholders. When the session's
 * diagnostics helper logs at level 1 or higher, the message goes to that helper at level 1;
 * otherwise TraceLogWriter.WriteAlways writes it. Validation mode returns an empty array.
 */
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class TraceFunction : Function, ISessionFunction
    {
        public TraceFunction(bool forValidation = false) : base(FunctionType.Trace, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override long MaxParameterCount => long.MaxValue;
        public override object DefaultValue => new object[] { };

        public object Execute(ISession session, params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            ISessionDiagnosticsHelper diagnosticsHelper = ServiceProvider.GetRequiredService<ILegacyWorkView>().GetSessionDiagnosticsHelper(session, SessionLoggingType.All);
            string message = functionParams[0].ToString();
            object[] parms = null;
            if (functionParams.Length > 1)
            {
                // Every parameter after the message becomes a format argument, so Trace("{0} of
                // {1}", 3, 5) writes "3 of 5".
                parms = functionParams.Skip<object>(1).ToArray<object>();
            }
            else
            {
                parms = new object[] { };
            }

            if (diagnosticsHelper.LoggingLevel >= 1L)
            {
                // The message is passed as a lambda, so String.Format runs only when the helper
                // invokes it.
                diagnosticsHelper.WriteToLog(1L, () => String.Format(message, parms));
            }
            else
            {
                // String.Format throws FormatException when a placeholder index is greater than or
                // equal to the argument count.
                TraceLogWriter.WriteAlways(String.Format(message, parms));
            }

            // The result is the argument array, which is empty when only a message was given.
            return parms;
        }
    }
}
