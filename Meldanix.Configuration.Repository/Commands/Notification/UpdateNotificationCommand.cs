/*
 * Records an update to an existing notification. Execution makes no changes; all output is
 * produced in SerializeAsync. Serialization writes a formatted-message blob or refreshes the plain
 * text, may add a doctrack record, and then adds the notification's data objects. Only one command
 * per notification is kept, because AllowMultiple is false and IsEqualTo matches commands by
 * notification. The scope becomes LifeCycle when ProcessScope is 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Notifications;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.Notification
{
    public class UpdateNotificationCommand : CommandBase, ICommandInternal
    {
        private Configuration.Repository.Items.Notification _notification;

        #region Constructors

        public UpdateNotificationCommand( Configuration.Repository.Items.Notification notification )
           : base( RepositoryCommandType.NotificationUpdate, CommandScope.None )
        {
            _notification = notification;

			if( notification.ProcessScope == 0 )
			{
				// If there is no process attached, this does not need to be run within a workflow
				Scope = CommandScope.LifeCycle;
			}
        }

        public override ItemID? LifeCycleID
        {
            get
            {
                return _notification.LifeCycleID;
            }
        }

        #endregion

        /// <summary>
        /// Any type other than None returns the notification's ID, so such notifications are
        /// lockable.
        /// </summary>
        public override Task<ItemID?> GetItemLockIDAsync()
        {
            // Non client notification types are not lockable
            return Task.FromResult<ItemID?>( ( _notification.NotificationType == NotificationType.None ) ? null : _notification.ID );
        }

        public override bool AllowMultiple
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Two commands are equal only when the other one is also an UpdateNotificationCommand and
        /// its notification compares equal with ==. A null or other command type is never equal.
        /// </summary>
        public override bool IsEqualTo( ICommand command )
        {
            UpdateNotificationCommand? comm = command as UpdateNotificationCommand;
            return comm != null &&
                comm._notification == _notification;
        }

		public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
        {
			return ReturnItemAndParentsAsync( _notification, cancellation );
        }

        /// <summary>
        /// Returns true when the notification's life cycle (if any) or the notification itself is
        /// in the removal list, so the queued update is discarded.
        /// </summary>
        public override bool RemoveDeletedItems( System.Collections.Generic.IEnumerable<ItemID> removeIDList )
        {
            if( _notification.LifeCycleID != null &&
                removeIDList.Contains( _notification.LifeCycleID ) )
            {
                // If the life cycle is being deleted then we don't need the add
                return true;
            }
            if( removeIDList.Contains( _notification.ID ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing is applied to the repository at execution time.
        /// </summary>
        Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
        {
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
        {
            var command = new ClientRepositoryCommandData( CommandType );

            if( _notification.NotificationType == NotificationType.Client )
            {
                // Always reads the test version of the formatted message, whereas
                // AddNotificationCommand chooses the version by copy state.
                var stream = _notification.GetFormattedMessage( true );

                if( stream != null )
                {
                    command.AddBlob( "noti_blob", stream );
                }
            }
            else
            {
                // The plain text is refreshed with true here, whereas AddNotificationCommand
                // passes false.
                _notification.UpdatePlainText( true );
            }

            // When ProcessScope equals 8, the doctrack record is refreshed and added under an
            // empty name before the notification's own data objects.
            if( _notification.ProcessScope == 8 )
            {
                // Update doctrack record here
                var record = UpdateDocTrackRecord();
                command.AddDataObject( record, "" );
            }

            await command.AddDataObjectsAsync( _notification );

            return command;
        }

        /// <summary>
        /// Looks up the doctrack record stored under the empty name and copies three values onto
        /// it: repeat frequency, send-to-assigned-user and flags. When no record exists it returns
        /// null unchanged, and the caller still adds that result.
        /// </summary>
        private FenteLor.doctracknotification UpdateDocTrackRecord()
        {
            var dataModelRecord = _notification.RepositoryItemData.GetDataObject<FenteLor.doctracknotification>( "" );
            if( dataModelRecord != null )
            {
                dataModelRecord.repeatfrequency = _notification.RepeatFrequency;
                dataModelRecord.sendtoassigneduser = _notification.SendToAssignedUser;
                dataModelRecord.flags = _notification.Flags;
            }
            return dataModelRecord;
        }
    }
}
