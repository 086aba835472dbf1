/*
 * Routes folder events into workflow cleanup. A Purge event removes the folder from workflow
 * through IWorkflowService. A Delete event deletes its work item through IWorkItemService. Events
 * with no folder, and all other event types, are ignored. Neither call catches exceptions, so
 * failures reach the raiser of the event.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using static Meldanix.Core.EventManager;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemMeta.Folder
{
    internal class FolderListener : IFolderListener
    {
        /// <summary>
        /// The delegate is held in one static field, so every listener instance hands out the same
        /// handler.
        /// </summary>
        private static readonly FolderEventHandler _handler = FolderEventHandler;
        private static readonly System.Guid _uiKey = new System.Guid("4F7DF4B7-ACC5-4DA3-BC2A-71249297D105");

        public FolderEventHandler GetFolderEventHandler()
        {
            return _handler;
        }

        public static void FolderEventHandler(Session session, FolderEventType folderEventType,
            FolderEventProperties props)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(props);
            Meldanix.Core.Folder folder = props.Folder;
            // The brace-less if governs the whole switch, so a null folder skips every event type.
            if (folder != null)
                switch (folderEventType)
                {
                    case FolderEventType.Purge:
                        onFolderPurged(session, folder);
                        break;
                    case FolderEventType.Delete:
                        onFolderDeleted(session, folder);
                        break;
                }
        }

        private static void onFolderPurged(Meldanix.Core.Session session, Meldanix.Core.Folder folder)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(folder);
            ServiceProvider.GetRequiredService<IWorkflowService>().PurgeFromWorkflow(session, folder);
        }

        private static void onFolderDeleted(Meldanix.Core.Session session, Meldanix.Core.Folder folder)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(folder);
            // A delete goes to the work item service, while a purge goes to the workflow service.
            ServiceProvider.GetRequiredService<IWorkItemService>().DeleteWorkItem(session, folder);
        }
    }
}
