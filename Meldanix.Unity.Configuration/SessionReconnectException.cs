using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Thrown by UnityServiceClient when a lost session cannot be reconnected because no login
    /// details (data source) were stored by Connect.
    /// </summary>
    [Serializable]
    public class SessionReconnectException : Exception
    {
        public SessionReconnectException()
            : base("The session was lost and cannot be reconnected.")
        {
        }

        protected SessionReconnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
