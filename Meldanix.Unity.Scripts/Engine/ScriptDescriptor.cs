using Meldanix.Unity.Scripts.Runtime;
using System;

namespace Meldanix.Unity.Scripts.Engine
{
    /// <summary>
    /// Carries an executor name and parameters into a run and receives the results, any error and
    /// its cause.
    /// </summary>
    internal class ScriptDescriptor
    {
        private readonly string _executorName;

        private readonly EventValueCollection _parameters = new EventValueCollection();

        private ExecutionErrorCauses _executionErrorCause;

        private string _traceIdentity = string.Empty;

        public string ExecutorName => _executorName;

        public EventValueCollection Parameters => _parameters;

        public EventValueCollection Results { get; private set; }

        public Exception ExecutionError { get; private set; }

        public ExecutionErrorCauses ExecutionErrorCause
        {
            get => _executionErrorCause;
            private set => _executionErrorCause = value;
        }

        public string TraceIdentity
        {
            get => _traceIdentity;
            // Null is stored as an empty string so tracing never sees null.
            set => _traceIdentity = value ?? string.Empty;
        }

        public ScriptDescriptor(string executorName) => _executorName = executorName;

        /// <summary>
        /// An error recorded in the results under "UnhandledExecutionError" is promoted to the
        /// descriptor's error.
        /// </summary>
        public void SetResults(EventValueCollection results)
        {
            if (results.TryGetValue("UnhandledExecutionError", out Exception exc) && exc != null)
            {
                SetExecutionError(exc, ExecutionErrorCauses.UnhandledScriptError);
            }

            Results = results;
        }

        public virtual void SetExecutionError(Exception error, ExecutionErrorCauses cause)
        {
            // Unhandled script errors are not traced here, while every other cause logs the
            // exception and the cause.
            if (cause != ExecutionErrorCauses.UnhandledScriptError)
            {
                UnityScriptTraceLogWriter.Write("Execution error: {0}", error.ToString());
                UnityScriptTraceLogWriter.Write("ExecutionErrorCause: {0}", cause.ToString());
            }

            ExecutionError = error;
            ExecutionErrorCause = cause;
        }

        public enum ExecutionErrorCauses
        {
            /// <summary>
            /// The default value
            /// </summary>
            None,

            /// <summary>
            /// ExecutionError is populated but the reason is unknown to us
            /// </summary>
            Unknown,

            /// <summary>
            /// There was a problem with the provided configuration, and the script could not execute
            /// </summary>
            /// <remarks>
            /// For example, the UnityScript service knows the application, but the session reference failed
            /// </remarks>
            InvalidConfiguration,

            /// <summary>
            /// Data was requested, but the service could not find requested record
            /// </summary>
            InvalidData,

            /// <summary>
            /// The script itself threw; the error comes from the results or from an
            /// UnhandledEventException.
            /// </summary>
            UnhandledScriptError,

            CannotGetRights,

            ScriptException,

            HostException
        }
    }
}
