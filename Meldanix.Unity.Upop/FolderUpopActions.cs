#region Using Directives

#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity Folder.
    /// </summary>
    public class FolderUpopActions
    {
        private readonly Folder _folder;

        internal FolderUpopActions(Folder folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="OpenFolderInWorkflowGenerator"/>
        /// based upon the current object.
        /// </summary>
        public OpenFolderInWorkflowGenerator OpenFolderInWorkflowGenerator(Meldanix.Unity.Workflow.Queue queue)
        {
            // The lifecycle and queue IDs both come from the queue, so it must be non-null and
            // have a LifeCycle.
            if (queue == null)
            {
                throw ArgumentExceptions.ObjectNull("queue");
            }

            return new OpenFolderInWorkflowGenerator
            {
                FolderID = _folder.ID,
                LifecycleID = queue.LifeCycle.ID,
                QueueID = queue.ID
            };
        }


        /// <summary>
        /// Creates and returns a
        /// <see cref="ShowFolderGenerator" />
        /// based upon the current object.
        /// </summary>
        public ShowFolderGenerator ShowFolderGenerator()
        {
            return new ShowFolderGenerator { FolderID = _folder.ID };
        }
    }
}
