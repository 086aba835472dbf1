using Meldanix.Types;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Duplicate name exception for Unity.
    /// </summary>
    internal class DuplicateNameException : MeldanixException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateNameException" /> class.
        /// </summary>
        /// <param name="msg">Description indicating the cause of the exception.</param>
        public DuplicateNameException(string msg)
            : base(msg, "UNITY_EXCEPTION_DUPLICATE_NAME", 0)
        {
        }
    }
}
