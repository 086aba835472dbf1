namespace Meldanix.Disconnected.Core.Sync
{
    using Meldanix.Disconnected.Core.Sync.Conflict;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Represents conflicts found events, and the actions that may be taken in response.
    /// </summary>
    public class ConflictsFoundEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Created only inside this assembly. Handlers read Conflicts and may set the inherited
        /// Cancel flag.
        /// </summary>
        internal ConflictsFoundEventArgs()
        {
        }

        /// <summary>
        /// Gets a list of changes that are currently in conflict.
        /// </summary>
        public IEnumerable<IDocumentChange> Conflicts
        {
            get;
            internal set;
        }
    }
}
