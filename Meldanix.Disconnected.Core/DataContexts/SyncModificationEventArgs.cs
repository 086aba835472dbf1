using System;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// Raised by OnBaseDataContext.ModifyingItem for each object a sync inserts, updates or
    /// removes; SynchronizationWorker records the documents among them in the sync history.
    /// </summary>
    internal sealed class SyncModificationEventArgs : EventArgs
    {
        public SyncModificationEventArgs(long fieldApplicationID, DisconnectedObject item, ModificationType modificationType)
        {
            FieldApplicationID = fieldApplicationID;
            Item = item;
            ModificationType = modificationType;
        }

        public long FieldApplicationID { get; private set; }

        public DisconnectedObject Item { get; private set; }

        public ModificationType ModificationType { get; private set; }
    }
}
