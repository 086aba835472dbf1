using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Trace
{
    /// <summary>
    /// Process-wide tracer used when no session exists; write calls are serialised by a private
    /// lock, and entries carry no SessionID.
    /// </summary>
    class WorkflowTraceNoSession : WorkflowTraceBase, IWorkflowTrace
    {
        private readonly object _lock = new object();

        public WorkflowTraceNoSession()
        {
            // A missing or unparsable "workflowDefaultTraceLevelNoSession" leaves tracing off; an
            // out-of-range number is also reset to None by the TraceLevel setter.
            if (!Int64.TryParse(System.Configuration.ConfigurationManager.AppSettings["workflowDefaultTraceLevelNoSession"], out var level))
            {
                TraceLevel = WorkflowTraceLevel.None;
            }
            else
            {
                TraceLevel = (WorkflowTraceLevel) level;
            }
        }

        protected override void OnTraceLevelChanged()
        {
            // The config override keeps tracing on whatever the level, so it is reported as
            // enabled.
            if (Override)
            {
                WriteAlways("Tracing has been enabled (non-session based)");
            }
            else if (TraceLevel == WorkflowTraceLevel.None)
            {
                WriteAlways("Tracing has been disabled (non-session based)");
            }
            else
            {
                WriteAlways("Tracing has been enabled (non-session based), level {0}", TraceLevel);
            }
        }

        protected override void OnActionOverrideChanged()
        {
            // ActionOverride is checked first because it enables tracing on its own; turning it
            // off still leaves the config override in force.
            if (ActionOverride)
            {
                WriteAlways("Tracing has been enabled (non-session based)");
            }
            else if (Override)
            {
                WriteAlways("Tracing was nod disabled (non-session based)  as it is overridden in config file");
            }
            else if (TraceLevel == WorkflowTraceLevel.None)
            {
                WriteAlways("Tracing has been disabled (non-session based)");
            }
            else
            {
                WriteAlways("Tracing has been enabled (non-session based), level {0}", TraceLevel);
            }
        }

        protected override SessionDiagnosticsHelper GetHelper()
        {
            // No session and no session logging type, so the session diagnostics log has nothing
            // to attach to.
            return new SessionDiagnosticsHelper((Meldanix.ISession)null, SessionLoggingType.None);
        }

        /// <summary>
        /// Writes the specified trace message using the default tracing level.
        /// </summary>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void Write(string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                // Level Messages with one skipped frame, so the caller of this method is reported
                // as the source.
                InternalWrite(true, true, null, WorkflowTraceLevel.Messages, 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Writes the specified trace message at the specified tracing level.
        /// </summary>
        /// <param name="level">The tracing level at which to write the message.</param>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void Write(WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                InternalWrite(true, true, null, level, 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Writes the specified trace message at the specified trace level.
        /// </summary>
        /// <param name="level">The tracing level at which to write the message.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip before using the caller's information.</param>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void Write(WorkflowTraceLevel level, int skipStackFrames, string message, params object[] args)
        {
            Guard.DoNotVerify(skipStackFrames);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                // One more frame is added to skip this wrapper itself on top of the caller's
                // count.
                InternalWrite(true, true, null, level, skipStackFrames + 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Always writes the specified trace message using the default tracing level, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void WriteAlways(string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                // Unlike the session tracer, these always-writes skip the session diagnostics log
                // as well as the level filter.
                InternalWrite(false, false, null, WorkflowTraceLevel.Messages, 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Always writes the specified trace message at the specified tracing level, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="level">The tracing level at which to write the message.</param>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void WriteAlways(WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                InternalWrite(false, false, null, level, 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Always writes the specified trace message using the specied tracing level, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="level">The tracing level at which to write the message.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip before using the caller's information.</param>
        /// <param name="message">The trace message.</param>
        /// <param name="args">The trace message parameters.</param>
        public void WriteAlways(WorkflowTraceLevel level, int skipStackFrames, string message, params object[] args)
        {
            Guard.DoNotVerify(skipStackFrames);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            lock (_lock)
            {
                InternalWrite(false, false, null, level, skipStackFrames + 1, WorkflowTrace.DefaultContext, message, args);
            }
        }

        /// <summary>
        /// Always writes the specified exception, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="e">The exception.</param>
        public void WriteAlways(Exception e)
        {
            Guard.DoNotVerify(e);

            lock (_lock)
            {
                InternalWrite(null, 1, e);
            }
        }

        /// <summary>
        /// Always writes the specified exception, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="skipStackFrames">The number of stack frames to skip before using the caller's information.</param>
        /// <param name="e">The exception.</param>
        public void WriteAlways(int skipStackFrames, Exception e)
        {
            Guard.DoNotVerify(skipStackFrames);
            Guard.DoNotVerify(e);

            lock (_lock)
            {
                InternalWrite(null, skipStackFrames + 1, e);
            }
        }

        /// <summary>
        /// Writes the specified scoped trace messages at the specified tracing level.  The entry message is written when the trace object is constructed.  The exit message is written when the trace object is disposed.
        /// </summary>
        /// <param name="minlevel">The tracing level at which to write the messages.</param>
        /// <param name="entrymessage">A method that returns the entry trace message.</param>
        /// <param name="exitmessage">A method that returns the exit trace message.</param>
        public IDisposable WriteScoped(WorkflowTraceLevel minlevel, Func<string> entrymessage, Func<string> exitmessage)
        {
            Guard.DoNotVerify(entrymessage);
            Guard.DoNotVerify(exitmessage);

            // A skip count of 3 passes over the lambda and the scope object's frames to reach the
            // code that opened or disposed the scope.
            return new WorkflowScopedTraceEntry(this, (long) minlevel, entrymessage, exitmessage, m =>
            {
                // Scoped messages still honour the level filter and do not go to the session
                // diagnostics log through this path.
                InternalWrite(false,true, null, minlevel, 3, WorkflowTrace.DefaultContext, m);
            });
        }

        /// <summary>
        /// These scoped calls do not take the lock, unlike the plain write calls.
        /// </summary>
        public void WriteBeginScoped(WorkflowTraceLevel level, Func<string> entrymessage)
        {
            Guard.DoNotVerify(entrymessage);

            // The entry message is produced twice, once for the console here and once lazily for
            // the session log, so the delegate should be cheap and side-effect free.
            InternalWrite(false, true, null, level, 3, WorkflowTrace.DefaultContext, entrymessage());
            // Start and End nodes let the session log nest whatever is written between the begin
            // and end calls.
            DiagnosticsHelper.WriteToLog(((long)level), new SessionDiagnosticsLogOptions { Scoped =  new SessionDiagnosticsScopedLogOptions {Type = NodeType.Start }}, entrymessage);
        }

        public void WriteEndScoped(WorkflowTraceLevel level, Func<string> exitmessage)
        {
            Guard.DoNotVerify(exitmessage);

            InternalWrite(false, true, null, level, 3, WorkflowTrace.DefaultContext, exitmessage());
            DiagnosticsHelper.WriteToLog(((long)level), new SessionDiagnosticsLogOptions { Scoped = new SessionDiagnosticsScopedLogOptions {Type = NodeType.End }}, exitmessage);
        }
    }
}
