using Meldanix.Core;
using System;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Base service class for executing Unity Scripts.
    /// </summary>
    public class UnityScriptServices
    {
        #region Core Services

        /// <summary>
        /// One static cache is shared by every caller in the process, so execution services are
        /// looked up per session.
        /// </summary>
        private static readonly CoreScriptExecutionServiceCache
            _executionServiceCache = new CoreScriptExecutionServiceCache();

        private static CoreScriptExecutionServiceCache ExecutionServiceCache
        {
            get { return _executionServiceCache; }
        }

        protected UnityScriptServices()
        {
        }

        #endregion

        #region Scripted Event Services

        #region Public API

        /// <summary>
        /// Gets the Session's <see cref="CoreScriptExecutionService"/> and creates
        /// a Script Context in which to execute the specified scripted event.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> in which to execute the 
        /// provided scripted event.</param>
        /// <param name="operationID">The ID of the scripted client event to execute.</param>
        /// <param name="descriptor">A <see cref="CoreScriptDescriptor"/> containing
        /// information about the scripted event(s) to be executed.</param>
        /// <returns><c>true</c> if the scripted operation completed without an execution error, <c>false</c> otherwise.</returns>
        public static bool ExecuteScript(Session session, long operationID, CoreScriptDescriptor descriptor)
        {
            // The logging below runs whatever the result; the bool returned by TryExecuteScript is
            // not used here.
            TryExecuteScript(session, operationID, descriptor);

            MaybeLogExecutionError(descriptor);

            // Unlike LegacyExecuteScript, this reports a failure through the return value instead
            // of throwing.
            return descriptor.ExecutionError == null;
        }

        /// <summary>
        /// Gets the Session's <see cref="CoreScriptExecutionService"/> and creates
        /// a Script Context in which to execute the specified scripted event.
        /// This method is the same as <see cref="ExecuteScript"/> except
        /// that it also throws an exception to replicate legacy Unity Script behavior.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> in which to execute the 
        /// provided scripted event.</param>
        /// <param name="operationID">The ID of the scripted client event to execute.</param>
        /// <param name="descriptor">A <see cref="CoreScriptDescriptor"/> containing
        /// information about the scripted event(s) to be executed.</param>
        public static void LegacyExecuteScript(Session session, long operationID, CoreScriptDescriptor descriptor)
        {
            TryExecuteScript(session, operationID, descriptor);

            MaybeLogExecutionError(descriptor);

            // The error is logged before it is thrown, so it is recorded even if the caller
            // swallows the exception.
            MaybeThrowExecutionError(descriptor);
        }

        #endregion

        private static CoreScriptExecutionService GetExecutionService(Session session)
        {
            return ExecutionServiceCache.GetExecutionService(session);
        }

        private static bool TryExecuteScript(Session session, long operationID, CoreScriptDescriptor descriptor)
        {
            var service = GetExecutionService(session);
            try
            {
                // The context is disposed even when Execute throws.
                using (CoreScriptExecutionContext context = service.CreateScriptExecutionContext(session, operationID))
                {
                    context.Execute(descriptor);
                }
            }
            // Invalid configurations are recorded on the descriptor as a configuration error.
            catch (Meldanix.Unity.Scripts.Common.InvalidConfigurationException e)
            {
                descriptor.SetExecutionError(e, CoreScriptDescriptor.ExecutionErrorCauses.InvalidConfiguration);
            }
            return descriptor.HasResults;
        }

        #endregion

        #region Logging

        private static void MaybeLogExecutionError(CoreScriptDescriptor descriptor)
        {
            if (descriptor.ExecutionError == null)
                return;

            // Unhandled script errors get only a generic pointer in the error viewer; every other
            // cause logs the exception itself.
            if (descriptor.ExecutionErrorCause == CoreScriptDescriptor.ExecutionErrorCauses.UnhandledScriptError)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(
                    0,
                    "There was an error running a Unity Script. The Unity API tab has more details.",
                    Microsoft.Extensions.Logging.LogLevel.Error
                );
            }
            else
            {
                Meldanix.Logging.ErrorViewerWriter.Write(
                    descriptor.ExecutionError,
                    true,
                    null,
                    Microsoft.Extensions.Logging.LogLevel.Error
                );
            }
        }

        #endregion

        #region Exception Handling

        /// <summary>
        /// The thrown exception carries the original error as its inner exception, wrapped with a
        /// message chosen by cause.
        /// </summary>
        private static void MaybeThrowExecutionError(CoreScriptDescriptor descriptor)
        {
            if (descriptor.ExecutionError == null)
                return;

            string message;

            if (descriptor.ExecutionErrorCause == CoreScriptDescriptor.ExecutionErrorCauses.UnhandledScriptError)
            {
                message = "An unhandled error occurred in a Unity Script.";

            }
            else if (descriptor.ExecutionErrorCause == CoreScriptDescriptor.ExecutionErrorCauses.InvalidConfiguration)
            {
                message = "A configuration error occurred in the Unity Script framework.";
            }
            else
            {
                message = "An unexpected error occurred in the Unity Script framework.";
            }

            throw new UnityScriptException(message, descriptor.ExecutionError);
        }
        #endregion
    }
}
