/*
 * Update command for an EIS messaging operation, tagged EisMsgUpdateOperation; all of its
 * behaviour is inherited from UpdateCommandBase.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration.Repository;


namespace Meldanix.Configuration.Repository.Commands.EISMessaging
{
	public class UpdateEISMessagingOperationCommand : UpdateCommandBase<EISMessagingOperation>
	{
		/// <summary>
		/// The operation is passed straight to the base together with true.
		/// </summary>
		public UpdateEISMessagingOperationCommand( EISMessagingOperation _eisMessagingOperation )
			: base( RepositoryCommandType.EisMsgUpdateOperation, _eisMessagingOperation, true )
		{
		}
	}
}
