using System;

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Used for creating detailed text files containing log statements.
    /// </summary>
    public interface ISyncLogger : IDisposable
    {
        /// <summary>
        /// Writes a formatted string to the log.
        /// </summary>
        /// <param name="formattedString">The formatted message.</param>
        /// <param name="objects">The objects to be formatted into the message.</param>
        void Write(string formattedString, params object[] objects);

        /// <summary>
        /// Writes a disconnected object to the log.
        /// </summary>
        /// <param name="disconnectedObject">The object to be log.</param>
        void Write(DisconnectedObject disconnectedObject);
    }
}
