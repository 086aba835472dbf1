using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Thrown when the server refuses to save a script because another user has changed it
    /// since it was loaded.
    /// </summary>
    [Serializable]
    public class ScriptModifiedByOtherUserException : Exception
    {
        public ScriptModifiedByOtherUserException()
            : base("The script was modified by another user and cannot be saved.")
        {
        }

        protected ScriptModifiedByOtherUserException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
