/*
 * Creates a notification from creation arguments at execution time and serializes it for the
 * client. _notification is assigned only in ExecuteAsync, so LifeCycleID, GetItemLockIDAsync,
 * GetDirtyItemsAsync, RemoveDeletedItems and SerializeAsync all rely on execution having run
 * first. The scope starts as None and is switched to LifeCycle when the arguments carry no process
 * scope. Serialization sends a formatted-message blob for client notifications, or refreshes the
 * plain text for other types. For copies it adds a copy descriptor before the notification's data
 * objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Notifications;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Element = Meldanix.Types.Element;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.Notification
{
	public class AddNotificationCommand : CommandBase, ICommandInternal
	{
		/// <summary>
		/// Held until execution, when it is used to create the notification.
		/// </summary>
		private Common.Core.Notifications.NotificationCreationArgs _creationArgs;
		private Configuration.Repository.Items.Notification _notification;

		public Configuration.Repository.Items.Notification Notification
		{
			get { return _notification; }
		}

		#region Constructors

		public AddNotificationCommand( Common.Core.Notifications.NotificationCreationArgs args ) :
		   base( RepositoryCommandType.NotificationAdd, CommandScope.None )
		{
			_creationArgs = args;

			if( args.ProcessScope == NotificationProcessScope.None )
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
		/// Every type other than None yields the notification's ID as the lock ID, including types
		/// that are never attached to the lock manager in ExecuteAsync.
		/// </summary>
		public override Task<ItemID?> GetItemLockIDAsync()
		{
			// Non client notification types are not lockable
			return Task.FromResult<ItemID?>( ( _notification.NotificationType == NotificationType.None ) ? null : _notification.ID );
		}

		public override async Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
		{
			return await ReturnItemAndParentsAsync( _notification, cancellation );
		}

        /// <summary>
        /// The command is dropped when either its life cycle or the notification itself is being
        /// removed. The life cycle check is skipped when LifeCycleID is null.
        /// </summary>
        public override bool RemoveDeletedItems( System.Collections.Generic.IEnumerable<ItemID> removeIDList )
		{
			if( _notification.LifeCycleID != null &&
				removeIDList.Contains( _notification.LifeCycleID ) )
			{
				// If the life cycle is being deleted then we don't need the add
				return true;
			}
			else if( removeIDList.Contains( _notification.ID ) )
			{
				return true;
			}

			return false;
		}

		async Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
		{
			_notification = await Configuration.Repository.Items.Notification.CreateAsync( repository, _creationArgs, cancellation );
			// Only Client-type notifications are attached to the repository's lock manager.
			if( _notification.NotificationType == NotificationType.Client )
			{
				repository.LockManager.Attach( Notification );
			}
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
		{
			var command = new ClientRepositoryCommandData( CommandType );

			if( _notification.NotificationType == NotificationType.Client )
			{
				Stream? stream = null;
				// A CopiedFromNotificationID above 0 marks a copy. For a copy the formatted
				// message is read with useTestVersion true, and for a new notification with false.
				if( _notification.CopiedFromNotificationID > 0 )
				{
					// Get the existing version if we're copying from an older version
					stream = _notification.GetFormattedMessage( useTestVersion: true );
				}
				else
				{
					// New notifications need to have this specifically added to them
					stream = _notification.GetFormattedMessage( useTestVersion: false );
				}

				// A null stream adds no blob, and serialization continues with the remaining
				// steps.
				if( stream != null )
				{
					command.AddBlob( "noti_blob", stream );
				}
			}
			else
			{
				// Notifications that are not Client type get no blob; their plain text is
				// refreshed with false instead.
				_notification.UpdatePlainText(false);
			}

			// For a copy, the "noticopy" element carries the source notification ID and the
			// highest version to copy.
			if( _notification.CopiedFromNotificationID > 0 )
			{
				Element copyElem = new Element();
				copyElem.SetProperty( "fromID", _notification.CopiedFromNotificationID );
				copyElem.SetProperty( "maxversion", _notification.CopyUpToThisVersion );
				command.AddElement( "noticopy", copyElem );
			}

            // The data objects are added last, after any blob and copy element.
            await command.AddDataObjectsAsync( _notification );

			return command;
		}

	}
}
