/*
 * Sets an approval process's initial notification and its list of reminder notifications.
 * Execution writes both onto the process. Serialization then sends the process ID, the initial
 * notification ID read back from the process, and two parallel arrays of reminder IDs and
 * intervals. The process and its parents are marked dirty, and the command is dropped when the
 * process is deleted.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    /// <summary>
    /// A command to set the process notifications onto the given approval process.
    /// </summary>
    public class SetProcessNotificationsCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private ItemID _initialNotificationID;
        /// <summary>
        /// Stored as given by the constructor, so later changes to the caller's list are seen by
        /// execution and serialization.
        /// </summary>
        private List<WFApprovalProcess.NotificationInfo> _notifications;

        #region Constructors

        public SetProcessNotificationsCommand( WFApprovalProcess process, ItemID initialNotificationID, List<WFApprovalProcess.NotificationInfo> notifications )
            : base( RepositoryCommandType.WfApprovalSetProcessNotifications, CommandScope.None )
        {
            _process = process;
            _initialNotificationID = initialNotificationID;
            _notifications = notifications;
        }

        #endregion
        
        async Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
        {
            // The initial notification is assigned before the reminder list is applied.
            _process.InitialNotificationID = _initialNotificationID;
            await _process.SetNotificationsAsync( _notifications );
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
        {
            var command = new ClientRepositoryCommandData( CommandType );
            command.SetProperty( "ProcessID", _process.ID.GetItemIDAsInt64PropertyValue() );
            // Read from the process rather than the field, so it matches _initialNotificationID
            // only after ExecuteAsync has run.
            command.SetProperty( "InitialNotificationID", _process.InitialNotificationID.GetItemIDAsInt64PropertyValue() );
            // The IDs and intervals arrays are built from the same list in the same order and
            // match by index. For two reminders with IDs 5 and 9 and intervals 1 and 3, the arrays
            // are [5, 9] and [1, 3].
            command.SetProperty( "ReminderNotif_ID", _notifications.Select( o => o.Notification.ID.GetItemIDAsInt64PropertyValue() ).ToArray() );
            command.SetProperty( "ReminderNotif_Interval", _notifications.Select( o => o.Interval ).ToArray() );

            return Task.FromResult( command );
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
        {
            return ReturnItemAndParentsAsync( _process, cancellation );
        }

        public override bool RemoveDeletedItems( IEnumerable<ItemID> removeIDList )
        {
            return removeIDList.Contains( _process.ID );
        }
    }
}
