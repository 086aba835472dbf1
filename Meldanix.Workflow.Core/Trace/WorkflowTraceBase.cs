/*
 * Shared core for the workflow tracers. A write formats the message, optionally sends it to the
 * on-demand diagnostics log, and, when the level passes the filter or the filter is bypassed,
 * reads the caller's file, line and method from the stack. It then writes a structured record
 * through a ProfileWriter; errors and exceptions also go to ErrorViewerWriter. The effective trace
 * level comes from WorkflowTrace.TraceLevelDelegate when that is set, and from the stored level
 * otherwise. A config override and an action override both force tracing on. Subclasses supply the
 * diagnostics helper and react to changes in the level and the action override.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Logging;
using Meldanix.Workflow.Shared;
using ISession = Meldanix.ISession;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Workflow.Core.Trace
{
    internal abstract class WorkflowTraceBase
    {
        /// <summary>
        /// Each tracer owns one writer, with category "WorkflowTrace" and level Information.
        /// </summary>
        private readonly ProfileWriter _writer = new ProfileWriter("WorkflowTrace", LogLevel.Information);
        private SessionDiagnosticsHelper _diagnosticsHelper;
        private WorkflowTraceLevel _traceLevel;
        private bool _override;
        private bool _actionOverride;

        public WorkflowTraceBase()
        {
            // A missing or unparsable workflowTraceOverride setting leaves the config override
            // off.
            if (!Boolean.TryParse(ConfigurationManager.AppSettings["workflowTraceOverride"], out _override))
            {
                _override = false;
            }
        }

        /// <summary>
        /// The helper is created on first use by the subclass's GetHelper and then reused.
        /// </summary>
        public SessionDiagnosticsHelper DiagnosticsHelper => _diagnosticsHelper ?? (_diagnosticsHelper = GetHelper());

        public WorkflowTraceLevel TraceLevel
        {
            get
            {
                // While the global delegate is set, it decides the level, and any value stored
                // through the setter is ignored by this getter.
                var @delegate = WorkflowTrace.TraceLevelDelegate;
                return @delegate != null ? @delegate() : _traceLevel;
            }
            set
            {
                var level = value;

                // Out-of-range values switch tracing off instead of being clamped to the nearest
                // valid level.
                if (level < WorkflowTraceLevel.None || level > WorkflowTraceLevel.Verbose)
                {
                    level = WorkflowTraceLevel.None;
                }

                // The change hook runs only when the stored level actually changes.
                if (_traceLevel != level)
                {
                    _traceLevel = level;
                    OnTraceLevelChanged();
                }
            }
        }

        public bool Override
        {
            get => _override;
            // Unlike ActionOverride, changing this flag raises no notification.
            set => _override = value;
        }

        public bool ActionOverride
        {
            get => _actionOverride;
            set
            {
                if (_actionOverride != value)
                {
                    _actionOverride = value;
                    OnActionOverrideChanged();
                }
            }
        }

        protected void InternalWrite(bool logToODD, bool checkCanTrace, ISession session, WorkflowTraceLevel level, int skipStackFrames, string context, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(skipStackFrames);
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            // Formats only when arguments are given, so a message containing braces but no
            // arguments is not passed to String.Format, which would throw on unbalanced braces.
            var formattedmessage = args.Length != 0 ? String.Format(message, args) : message;

            // Log the message to ODD
            if (logToODD)
            {
                // The diagnostics log gets the message before the level filter is applied, so it
                // receives it even when console tracing is suppressed.
                DiagnosticsHelper.WriteToLog(((long) level), () => formattedmessage);
            }

            // Callers pass checkCanTrace false to bypass the level filter.
            if (CanTrace(level) || !checkCanTrace)
            {
                // Parse caller file/line/method info
                var line = 0;
                var file = "N/A";
                var method = "N/A";

                // Frame 0 is this method and frame 1 its direct caller; each public wrapper adds
                // to skipStackFrames, so a Write that passes 1 reports its own caller. Without
                // debug symbols, the line is 0 and the file stays "N/A".
                var sf = new StackFrame(1 + skipStackFrames, true);
                if (sf != null)
                {
                    line = sf.GetFileLineNumber();

                    var mb = sf.GetMethod();
                    if (mb != null)
                    {
                        method = mb.Name;
                    }

                    var fn = sf.GetFileName();
                    if (!String.IsNullOrEmpty(fn))
                    {
                        // Only the file name is kept; the directory is dropped.
                        file = new FileInfo(fn).Name;
                    }
                }

                // Log the message to the diagnostics console
                WriteToDiagnosticsConsole(session, level, file, line, context, method, formattedmessage);

                // Errors are also sent to the error viewer service
                if (level == WorkflowTraceLevel.Errors)
                {
                    // Errors are written twice: to the console record and to the error viewer.
                    ErrorViewerWriter.Write(0, formattedmessage, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Exceptions bypass every level and override check and are always written to the console
        /// at Errors level, to the error viewer and to the diagnostics log.
        /// </summary>
        protected void InternalWrite(ISession session, int skipStackFrames, Exception e)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(skipStackFrames);
            Guard.DoNotVerify(e);

            // Parse caller file/line/method info
            var line = 0;
            var file = "N/A";
            var method = "N/A";

            var sf = new StackFrame(1 + skipStackFrames, true);
            if (sf != null)
            {
                line = sf.GetFileLineNumber();

                var mb = sf.GetMethod();
                if (mb != null)
                {
                    method = mb.Name;
                }

                var fn = sf.GetFileName();
                if (!String.IsNullOrEmpty(fn))
                {
                    file = new FileInfo(fn).Name;
                }
            }

            // Log the message to the diagnostics console
            WriteToDiagnosticsConsole(session, WorkflowTraceLevel.Errors, file, line, WorkflowTrace.DefaultContext, method, e.Message);

            // Exceptions are also sent to the error viewer service
            ErrorViewerWriter.Write(e, null, LogLevel.Error);

            // Log to ODD
            DiagnosticsHelper.LogException(e, (long) WorkflowTraceLevel.Errors);
        }

        protected abstract SessionDiagnosticsHelper GetHelper();

        protected virtual void OnTraceLevelChanged()
        {
        }

        protected virtual void OnActionOverrideChanged()
        {
        }

        private void WriteToDiagnosticsConsole(ISession session, WorkflowTraceLevel level, string file, int line, string context, string method, string message)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(file);
            Guard.DoNotVerify(line);
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(method);
            Guard.DoNotVerify(message);

            var proc = Process.GetCurrentProcess();
            var thread = Thread.CurrentThread;

            // The record itself always uses Information; the workflow level travels in its own
            // field.
            var obj = new MessageObject(LogLevel.Information, "workflow", message);
            obj["Machine"] = Environment.MachineName;
            obj.ProcessId = proc.Id;
            obj.ThreadId = thread.ManagedThreadId;
            obj["WorkflowTraceLevel"] = level.ToString();

            obj["File"] = file;
            obj["Line"] = line.ToString();
            obj["Context"] = context;
            // The calling method's name is stored under the key "Object".
            obj["Object"] = method;

            // A tracer created without a session passes null, and the SessionID field is then
            // omitted.
            if (session != null)
            {
                obj["SessionID"] = session.ID;
            }

            _writer.Write(obj);
        }

        private bool CanTrace(WorkflowTraceLevel level)
        {
            // Either override forces tracing; otherwise, tracing must be enabled and the message
            // level must not exceed the current level, so with the level at Messages, a Verbose
            // message is dropped.
            return _override || _actionOverride || (TraceLevel != WorkflowTraceLevel.None && !(level > TraceLevel));
        }
    }
}
