/*
 * Carries one sync progress report as event data: an item string, an index, a length and a
 * caller-supplied state object, all set once by the constructor.
 */
using System;

namespace Meldanix.Disconnected.Core.Sync.Managers {
    #region SyncProgressEventArgs class

    /// <summary>
    /// Contains additional information passed when sync progress is reported.
    /// </summary>
    internal class SyncProgressEventArgs : EventArgs {
        /// <summary>
        /// Values are stored without checks, so a null item or state, negative numbers, or an index
        /// beyond the length all pass through unchanged.
        /// </summary>
        internal SyncProgressEventArgs(string item, long index, long length, object state) {
            this.Item = item;
            this.AsyncState = state;
            this.Index = index;
            this.Length = length;
        }

        public string Item { get; private set; }

        public long Index { get; private set; }

        public long Length { get; private set; }

        public object AsyncState { get; private set; }
    }

    #endregion SyncProgressEventArgs class
}
