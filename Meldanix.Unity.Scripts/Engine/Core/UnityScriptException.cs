using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// An exception that is thrown when unhandled exceptional circumstances occur
    /// during the execution of a Unity Scripted event.
    /// </summary>
    [Serializable]
    public class UnityScriptException : ApplicationException
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="UnityScriptException"/>.
        /// </summary>
        /// <param name="message">A <see langword="string"/> containing an error message.</param>
        /// <param name="innerException">An <see cref="Exception"/> from one or more unhandled errors that occurred in the script.</param>
        public UnityScriptException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor required for serialization.
        /// </summary>
        protected UnityScriptException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
