using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form's data is not in the state an operation needs, such as a repeater item that has no
    /// stored record yet.
    /// </summary>
    [Serializable]
    public class UnityFormStateException : Exception
    {
        public UnityFormStateException(string message)
            : base(message)
        {
        }
    }
}
