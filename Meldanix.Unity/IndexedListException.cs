using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Exception class for a collection of <see cref="UnityObject"/>
    /// </summary>
    public sealed class IndexedListException : Exception
    {
        /// <summary>
        /// Internal constructor only, so outside code can catch this exception but cannot create
        /// it.
        /// </summary>
        internal IndexedListException( string message )
            : base( message )
        {
        }
    }
}
