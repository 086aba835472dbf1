using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Thrown when the Meldanix.Unity assembly cannot be fetched from the server and stored in
    /// the temp folder; the cause is the inner exception.
    /// </summary>
    [Serializable]
    public class LoadUnityException : Exception
    {
        public LoadUnityException(Exception innerException)
            : base("The Meldanix.Unity assembly could not be loaded from the server.", innerException)
        {
        }

        protected LoadUnityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
