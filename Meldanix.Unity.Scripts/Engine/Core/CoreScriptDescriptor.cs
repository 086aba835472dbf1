using System;
using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Describes one scripted event for the core: the executor that runs it, the parameters it
    /// gets, the results it returns and the error it ended with, if any.
    /// </summary>
    public abstract class CoreScriptDescriptor
    {
        /// <summary>
        /// The parameters a descriptor hands to the script.
        /// </summary>
        public interface IGetParametersCollection : IEnumerable<KeyValuePair<string, object>>
        {
            int Count { get; }

            bool Contains(string parameter);

            bool TryGetParameter<TValue>(string parameter, out TValue value);

            void SetParameter<TObject>(string parameter, TObject value);
        }

        /// <summary>
        /// The results a script hands back to its descriptor.
        /// </summary>
        public interface ISetResultsCollection : IEnumerable<KeyValuePair<string, object>>
        {
            int Count { get; }

            bool Contains(string result);

            bool TryGetResult<TObject>(string result, out TObject value);
        }

        /// <summary>
        /// Why a script run ended with an error.
        /// </summary>
        public enum ExecutionErrorCauses
        {
            None,
            Unknown,
            InvalidConfiguration,
            UnhandledScriptError
        }

        protected CoreScriptDescriptor(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// The name of the event executor that runs the script.
        /// </summary>
        public abstract string EventExecutorName { get; }

        public Exception ExecutionError { get; private set; }

        public ExecutionErrorCauses ExecutionErrorCause { get; private set; }

        /// <summary>
        /// Whether the script run handed back its results.
        /// </summary>
        public bool HasResults { get; private set; }

        public Session Session { get; }

        /// <summary>
        /// Describes this event for trace logging.
        /// </summary>
        public abstract string GetIdentityString();

        public virtual void GetParameters(IGetParametersCollection parameters)
        {
        }

        public virtual void SetResults(ISetResultsCollection results)
        {
            HasResults = true;
        }

        public void SetExecutionError(Exception error, ExecutionErrorCauses cause)
        {
            ExecutionError = error;
            ExecutionErrorCause = cause;
        }
    }
}
