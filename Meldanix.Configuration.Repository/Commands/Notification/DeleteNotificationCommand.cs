/*
 * Deletes a notification through the static Notification.DeleteAsync and serializes its data
 * objects. It never reports a lock ID, so the deleted notification is not locked, unlike in the
 * add and update commands.
 */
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
	public class DeleteNotificationCommand : DeleteCommandBase<Configuration.Repository.Items.Notification>, ICommandInternal
	{
		public DeleteNotificationCommand( Configuration.Repository.Items.Notification notification )
			: base( RepositoryCommandType.NotificationDelete, string.Empty, notification )
		{
		}

		public override Task<ItemID?> GetItemLockIDAsync()
		{
			// Always return null as we don't lock notifications we're deleting
			return Task.FromResult<ItemID?>( null );
		}


		protected override Task ExecuteOverrideAsync( Repository repository, Configuration.Repository.Items.Notification notification, System.Threading.CancellationToken cancellation )
		{
			// The delete task is returned directly rather than awaited inside this method.
			return Configuration.Repository.Items.Notification.DeleteAsync( notification );
		}

		protected override async Task SerializeOverrideAsync( RepositoryCommandData command, Configuration.Repository.Items.Notification notification, System.Threading.CancellationToken cancellation )
		{
            // Only the notification's data objects are serialized; no blob or extra properties are
            // added.
            await command.AddDataObjectsAsync( notification );
		}
	}
}
