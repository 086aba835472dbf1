using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using System;
using System.Configuration;
using ISession = Meldanix.ISession;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Trace
{
    /// <summary>
    /// Per-session tracer; every entry carries the session ID and also goes to the session's
    /// workflow diagnostics log. It takes no lock.
    /// </summary>
    class WorkflowTraceSession : WorkflowTraceBase, IWorkflowTrace
    {
        private ISession _session;

        public WorkflowTraceSession(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;

            // A missing or unparsable "workflowDefaultTraceLevelSession" leaves tracing off for
            // new sessions.
            if (!Int64.TryParse(ConfigurationManager.AppSettings["workflowDefaultTraceLevelSession"], out var level))
            {
                TraceLevel = WorkflowTraceLevel.None;
            }
            else
            {
                TraceLevel = (WorkflowTraceLevel) level;
            }
        }

        /// <summary>
        /// The setter also runs during construction, so this notice is written as soon as the
        /// session tracer is created.
        /// </summary>
        protected override void OnTraceLevelChanged()
        {
            // Guards against an unset session; the constructor rejects null, but the field is not
            // readonly.
            if (_session != null)
            {
                if (Override)
                {
                    // Reads the session's user ID and name, so the session must already have a
                    // user attached.
                    WriteAlways("Tracing has been enabled for session [{0}]: User {1} '{2}'", _session.ID, _session.User.ID, _session.User.Name);
                }
                else if (TraceLevel == WorkflowTraceLevel.None)
                {
                    WriteAlways("Tracing has been disabled for session [{0}]: User {1} '{2}'", _session.ID, _session.User.ID, _session.User.Name);
                }
                else
                {
                    WriteAlways("Tracing has been enabled for session [{0}]: User {1} '{2}', level {3}", _session.ID, _session.User.ID, _session.User.Name, TraceLevel);
                }
            }
        }

        protected override void OnActionOverrideChanged()
        {
            if (_session != null)
            {
                // ActionOverride is checked first because it enables tracing by itself; otherwise
                // the config override, then the level, decide.
                if (ActionOverride)
                {
                    WriteAlways("Tracing has been enabled for session [{0}]: User {1} '{2}'", _session.ID, _session.User.ID, _session.User.Name);
                }
                else if (Override)
                {
                    WriteAlways("Tracing was nod disabled for session [{0}]: User {1} '{2}' as it is overridden in config file", _session.ID, _session.User.ID, _session.User.Name);
                }
                else if (TraceLevel == WorkflowTraceLevel.None)
                {
                    WriteAlways("Tracing has been disabled for session [{0}]: User {1} '{2}'", _session.ID, _session.User.ID, _session.User.Name);
                }
                else
                {
                    WriteAlways("Tracing has been enabled for session [{0}]: User {1} '{2}', level {3}", _session.ID, _session.User.ID, _session.User.Name, TraceLevel);
                }
            }
        }

        protected override SessionDiagnosticsHelper GetHelper()
        {
            // Entries are tied to this session under the Workflow logging type.
            return new SessionDiagnosticsHelper(_session, SessionLoggingType.Workflow);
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

            InternalWrite(true, true, _session, WorkflowTraceLevel.Messages, 1, WorkflowTrace.DefaultContext, message, args);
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

            InternalWrite(true, true, _session, level, 1, WorkflowTrace.DefaultContext, message, args);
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

            InternalWrite(true, true, _session, level, skipStackFrames + 1, WorkflowTrace.DefaultContext, message, args);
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

            // Unlike the no-session tracer, always-writes here do still go to the session
            // diagnostics log; only the level filter is skipped.
            InternalWrite(true, false, _session, WorkflowTraceLevel.Messages, 1, WorkflowTrace.DefaultContext, message, args);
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

            InternalWrite(true, false, _session, level, 1, WorkflowTrace.DefaultContext, message, args);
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

            InternalWrite(true, false, _session, level, skipStackFrames + 1, WorkflowTrace.DefaultContext, message, args);
        }

        /// <summary>
        /// Always writes the specified exception, regardless of the user's tracing configuration.
        /// </summary>
        /// <param name="e">The exception.</param>
        public void WriteAlways(Exception e)
        {
            Guard.DoNotVerify(e);

            InternalWrite(_session, 1, e);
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

            InternalWrite(_session, skipStackFrames + 1, e);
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

            // A skip count of 3 reaches the code that opened or disposed the scope, past the
            // lambda and the scope object.
            return new WorkflowScopedTraceEntry(this, (long) minlevel, entrymessage, exitmessage, m =>
            {
                InternalWrite(false, true, _session, minlevel, 3, WorkflowTrace.DefaultContext, m);
            });
        }

        public void WriteBeginScoped(WorkflowTraceLevel level, Func<string> entrymessage)
        {
            Guard.DoNotVerify(entrymessage);

            // The message delegate runs twice, for the console and again lazily for the session
            // log.
            InternalWrite(false, true, _session, level, 3, WorkflowTrace.DefaultContext, entrymessage());
            DiagnosticsHelper.WriteToLog(((long)level), new SessionDiagnosticsLogOptions { Scoped = new SessionDiagnosticsScopedLogOptions {Type = NodeType.Start }}, entrymessage);
        }

        public void WriteEndScoped(WorkflowTraceLevel level, Func<string> exitmessage)
        {
            Guard.DoNotVerify(exitmessage);

            InternalWrite(false, true, _session, level, 3, WorkflowTrace.DefaultContext, exitmessage());
            DiagnosticsHelper.WriteToLog(((long)level), new SessionDiagnosticsLogOptions { Scoped = new SessionDiagnosticsScopedLogOptions {Type = NodeType.End }}, exitmessage);
        }
    }
}
