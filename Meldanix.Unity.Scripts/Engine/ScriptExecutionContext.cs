/*
 * Runs script calls through an event execution context that is created lazily, and records the
 * outcome on a ScriptDescriptor. Subclasses supply the environment, service client, session and
 * runtime ids and the metrics service. HandlerRecord has to be set before the first Execute,
 * because both the event context and the execution registry read it. Execute creates and binds the
 * event context if needed, rebinds the executor, registers the handler as executing and times the
 * run, then hands the results to the descriptor. Releasing the operation id or disposing drops the
 * event context, so the next Execute builds a new one from the current properties.
 */
using System;

using Meldanix.Unity.Scripts.Common;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    /// <summary>
    /// A ScriptExecutionContext keeps track of the minimum amount of state required to execute various events on scripts.
    /// </summary>
    internal abstract class ScriptExecutionContext : IDisposable
    {
        public abstract AppDomainEnvironment AppDomainEnvironment { get; }

        public abstract ScriptServiceClient ServiceClient { get; }

        public abstract string SessionID { get; }

        public abstract string RuntimeContextID { get; }

        public abstract ScriptPerformanceMetricsService PerformanceMetricsService { get; }

        public LongID OperationID { get; private set; }

        protected HandlerRecord HandlerRecord { get; set; }

        /// <summary>
        /// Null until the first Execute, and again after a release; it is built and bound by
        /// CreateEventExecutionContext.
        /// </summary>
        private EventExecutionContext EventExecutionContext { get; set; }

        /// <summary>
        /// True only while the event context's Execute call is in progress; it is reset in a
        /// finally even when that call throws.
        /// </summary>
        protected bool IsExecuting { get; private set; }

        private bool IsDisposed { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            // Second and later calls do nothing.
            if (IsDisposed)
                return;

            ReleaseEventExecutionContext();
            // ReleaseOperationID also releases the event context, which is null by then, so that
            // repeat does nothing.
            ReleaseOperationID();

            IsDisposed = true;

            UnityScriptTraceLogWriter.Write("Disposed script execution context");
        }

        public virtual void BindOperationID(LongID id) => OperationID = id;

        public virtual void ReleaseOperationID()
        {
            // Dropping the event context here means the next Execute creates a new one.
            ReleaseEventExecutionContext();
            OperationID = default;
        }

        public virtual void UpdateSessionID(SessionID sessionID)
        {
            // Only reaches an existing event context. If none exists yet, the next one is created
            // from the SessionID property instead of this value.
            UpdateEventExecutionContextSessionID(sessionID);
        }

        /// <summary>
        /// Executes a given script
        /// </summary>
        /// <param name="descriptor">Describes the script to be executed and its parameters, and receives its results and errors</param>
        /// <remarks>
        /// Errors during script execution are typically packaged as part of the descriptor's results. However, 
        /// some execution errors are unrecoverable, and will throw.
        /// </remarks>
        public virtual void Execute(ScriptDescriptor descriptor)
        {
            // Created before the try so the finally can hand it to the descriptor even on failure.
            // It stays empty when the failure comes before the script runs.
            var results = new EventValueCollection();

            try
            {
                EnsureEventExecutionContextExists();
                // Each call releases the previous executor and binds the one the descriptor names,
                // so one event context can run different executors in turn.
                PrepareEventExecutionContextForExecute(descriptor);

                UnityScriptTraceLogWriter.Write("Executing script {0} ({1})", OperationID, descriptor.TraceIdentity);

                // When the using blocks exit, the registry entry is removed and the metrics are
                // reported, on exceptions as well as on success.
                using (AppDomainEnvironment.HandlerExecutionRegistry.TrackExecution(HandlerRecord))
                using (var metricsContext = PerformanceMetricsService.TrackMetrics(OperationID))
                {
                    ExecuteEventExectionContext(descriptor.Parameters, ref results);
                    // Runs only if the script call returns. If the call throws, the flag keeps its
                    // default of false and the metrics mark the run as failed. A returned non-null
                    // UnhandledExecutionError entry also counts as failure.
                    metricsContext.IsExecutionSuccessful = !ResultsHasExecutionError(results);
                }

                UnityScriptTraceLogWriter.Write("Script {0} executed successfully", OperationID);
            }
            catch (EventException ex)
            {
                // Event and configuration failures are recorded on the descriptor and swallowed.
                // Data failures and all other exceptions are recorded and then rethrown.
                descriptor.SetExecutionError(ex, ResolveExecutionErrorCause(ex));
            }
            catch (InvalidConfigurationException ex)
            {
                descriptor.SetExecutionError(ex, ScriptDescriptor.ExecutionErrorCauses.InvalidConfiguration);
            }
            catch (Common.InvalidDataException ex)
            {
                descriptor.SetExecutionError(ex, ScriptDescriptor.ExecutionErrorCauses.InvalidData);
                throw;
            }
            catch (Exception ex)
            {
                descriptor.SetExecutionError(ex, ScriptDescriptor.ExecutionErrorCauses.Unknown);
                throw;
            }
            finally
            {
                // Runs after any catch. SetResults replaces the recorded cause with
                // UnhandledScriptError when the results hold a non-null UnhandledExecutionError.
                descriptor.SetResults(results);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void EnsureEventExecutionContextExists()
        {
            if (EventExecutionContext != null)
                return;

            EventExecutionContext = CreateEventExecutionContext();
        }

        private EventExecutionContext CreateEventExecutionContext()
        {
            // The new context is bound with the runtime context id, the handler's assembly and
            // class, the service client, the session id, the diagnostic level and the handler's
            // scoped configuration, all read at this moment.
            var context = AppDomainEnvironment.EventExecutionService.CreateEventExecutionContext();

            context.BindRuntimeContextID(new RuntimeContextID(RuntimeContextID));
            context.BindHandler(HandlerRecord.AssemblyName, HandlerRecord.ClassName);

            context.BindServiceClient(ServiceClient);

            context.BindSessionID(new SessionID(SessionID));

            context.SetDiagnosticLevel(ConvertToDiagnosticLevel(HandlerRecord.DiagnosticLevel));

            context.SetScopedConfigurationCollections(
                HandlerRecord.ConfigurationItems,
                HandlerRecord.ConnectionStrings);

            return context;
        }

        private void ReleaseEventExecutionContext()
        {
            if (EventExecutionContext == null)
                return;

            // Once the environment is unloaded the context is not disposed, but the reference is
            // still cleared.
            if (!AppDomainEnvironment.IsUnloaded)
            {
                EventExecutionContext.Dispose();
            }

            EventExecutionContext = null;
        }

        private void PrepareEventExecutionContextForExecute(ScriptDescriptor descriptor)
        {
            EventExecutionContext.ReleaseExecutor();
            EventExecutionContext.BindExecutor(descriptor.ExecutorName);
        }

        private void ExecuteEventExectionContext(EventValueCollection parameters, ref EventValueCollection results)
        {
            try
            {
                IsExecuting = true;
                EventExecutionContext.Execute(parameters, ref results);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        private void UpdateEventExecutionContextSessionID(SessionID sessionID)
        {
            if (EventExecutionContext != null)
            {
                EventExecutionContext.UpdateSessionID(sessionID);
            }
        }

        private static bool ResultsHasExecutionError(EventValueCollection results)
        {
            // Uses the same key and null test that ScriptDescriptor.SetResults uses to set
            // UnhandledScriptError.
            return results.TryGetValue("UnhandledExecutionError", out Exception exc) && exc != null;
        }

        private static EventExecutionContext.DiagnosticLevels ConvertToDiagnosticLevel(HandlerRecord.DiagnosticLevels level)
        {
            // Unknown, and any value not listed, falls through to Unknown.
            switch (level)
            {
                case HandlerRecord.DiagnosticLevels.Error:
                    return EventExecutionContext.DiagnosticLevels.Error;

                case HandlerRecord.DiagnosticLevels.Warning:
                    return EventExecutionContext.DiagnosticLevels.Warning;

                case HandlerRecord.DiagnosticLevels.Info:
                    return EventExecutionContext.DiagnosticLevels.Info;

                case HandlerRecord.DiagnosticLevels.Verbose:
                    return EventExecutionContext.DiagnosticLevels.Verbose;
            }

            return EventExecutionContext.DiagnosticLevels.Unknown;
        }

        private static ScriptDescriptor.ExecutionErrorCauses ResolveExecutionErrorCause(EventException exception)
        {
            // Checking for the type of UnhandledEventException, but also Inner Exception to make sure we captured all UnhandledEventExceptions
            if (exception is UnhandledEventException || exception.InnerException is UnhandledEventException)
            {
                // Looks only at the exception and its direct inner exception. For example, an
                // EventException wrapping an UnhandledEventException gives UnhandledScriptError;
                // anything nested deeper is not examined.
                return ScriptDescriptor.ExecutionErrorCauses.UnhandledScriptError;
            }

            // Every other EventException is treated as a configuration problem.
            return ScriptDescriptor.ExecutionErrorCauses.InvalidConfiguration;
        }
    }
}
