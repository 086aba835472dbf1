/*
 * Update command for the items of an EIS messaging operation, tagged EisMsgUpdateOperationItems;
 * all of its behaviour comes from UpdateCommandBase.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging
{
	public class UpdateEISMessagingOpItemsCommand : UpdateCommandBase<EISMessagingOperation>
	{
		/// <summary>
		/// The operation is passed straight to the base together with true.
		/// </summary>
		public UpdateEISMessagingOpItemsCommand( EISMessagingOperation MsgOperation )
			: base( RepositoryCommandType.EisMsgUpdateOperationItems, MsgOperation, true )
		{
		}
	}
}
