using System.Linq;
using Meldanix.Disconnected.Core.Sync.Managers;

namespace Meldanix.Disconnected.Core.Sync.Stages
{
    /// <summary>
    /// Coordinates UpSync stages of Synchronization.
    /// </summary>
    internal class UpSyncStages : SynchronizationStages
    {
        private readonly UpSyncManager _upManager;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UpSyncStages"/> class.
        /// </summary>
        /// <param name="manager">The synchronization manager.</param>
        internal UpSyncStages(SynchronizationManager manager)
            : base(manager)
        {
            // One UpSyncManager per instance, shared by PreUpSync and UpSync, so handlers attached
            // in one call stay on it for later calls.
            _upManager = new UpSyncManager(Manager.ServiceConnection, Manager.FieldApplicationId);
        }

        /// <summary>
        /// Handles the uploading of the updates.
        /// </summary>
        internal void UpSync()
        {
            // These handlers are never detached. Each further UpSync call on the same instance
            // adds another pair, and every event is reported once per pair.
            _upManager.PreviewUploadChanges += (s, args) =>
                {
                    // Preview is raised only when at least one update event is previewable.
                    if (SynchronizationManager.GetPreviewableUpdateEvents(args.UpdateEvents).Any())
                    {
                        Manager.OnPreviewUploadChange(args);
                    }
                };
            _upManager.ProcessingItem += (s, args) =>
                {
                    Manager.OnSyncProgressChanged(
                        SyncStage.UploadingChanges,
                        args.Item,
                        ((double) args.Index/args.Length)*100);
                };

            _upManager.Upload();
        }


        /// <summary>
        /// Analyzes the changes that will be upsynced with a pre-sync upload event
        /// </summary>
        public void PreUpSync()
        {
            // Attached only while PreSyncUpload runs. If PreSyncUpload throws, the detach below is
            // skipped.
            _upManager.ProcessingItem += ProcessItemForPreUpSync;
            _upManager.PreSyncUpload();
            _upManager.ProcessingItem -= ProcessItemForPreUpSync;
        }

        private void ProcessItemForPreUpSync(object sender, SyncProgressEventArgs args)
        {
            Manager.OnSyncProgressChanged(
                SyncStage.UploadingChanges,
                args.Item,
                null);
        }
    }
}
