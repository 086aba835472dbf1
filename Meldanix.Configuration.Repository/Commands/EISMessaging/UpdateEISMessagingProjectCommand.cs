/*
 * Update command for an EIS messaging project that also records a change type. The base handles
 * the update itself, and this class only adds the change type to the serialized command.
 */
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging
{
	public class UpdateEISMessagingProjectCommand : UpdateCommandBase<EISMessagingProject>
	{
		/// <summary>
		/// Starts as Unknown, but the constructor always replaces it with the caller's value.
		/// </summary>
		private Configuration.Repository.Items.RepositoryItem.ChangeType _changeType = RepositoryItem.ChangeType.Unknown;

		public UpdateEISMessagingProjectCommand( EISMessagingProject eisMessagingProject, RepositoryItem.ChangeType changeType )
			: base( RepositoryCommandType.EisMsgUpdateProject, eisMessagingProject, true )
		{
			_changeType = changeType;
		}

		protected override Task SerializeOverrideAsync( RepositoryCommandData command, EISMessagingProject repositoryItem, System.Threading.CancellationToken cancellation )
		{
			// The change type is written as its enum member name under "changetype". No other data
			// is added here.
			command.SetProperty( "changetype", _changeType.ToString() );
			return Task.CompletedTask;
		}
	}
}
