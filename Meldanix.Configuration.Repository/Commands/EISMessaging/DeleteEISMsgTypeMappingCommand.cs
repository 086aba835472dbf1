/*
 * Deletes a message-type mapping and serializes its data objects for the client. The parent
 * messaging type is captured in the constructor, so GetDirtyItemsAsync still refers to the parent
 * the mapping had when the command was built, whatever deletion does to the mapping.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging
{
	public class DeleteEISMsgTypeMappingCommand : DeleteCommandBase<Items.EISMsgTypeMapping>
	{
		#region Internal/Private Members

		private EISMsgTypeMapping _mapping;

		/// <summary>
		/// Set once from mapping.EISMessagingType in the constructor and then only read when the
		/// dirty items are reported.
		/// </summary>
		private EISMessagingType _parentMsgType;

		#endregion

		#region Constructors

		public DeleteEISMsgTypeMappingCommand( EISMsgTypeMapping mapping )
			: base( RepositoryCommandType.EisMsgDeleteTypeMapping, string.Empty, mapping )
		{
			_mapping = mapping;
			_parentMsgType = mapping.EISMessagingType;
		}

		#endregion

		#region Internal/Private Methods

		/// <summary>
		/// Deletion goes through the static EISMsgTypeMapping.DeleteAsync rather than through the
		/// parent type.
		/// </summary>
		protected override async Task ExecuteOverrideAsync( Repository repository, EISMsgTypeMapping mapping, System.Threading.CancellationToken cancellation )
		{
			await EISMsgTypeMapping.DeleteAsync( mapping );
		}

		protected override async Task SerializeOverrideAsync( RepositoryCommandData command, EISMsgTypeMapping mapping, System.Threading.CancellationToken cancellation )
		{
			await command.AddDataObjectsAsync( mapping );
		}

		#endregion

		#region Public API


		public EISMsgTypeMapping Mapping
		{
			get
			{
				return _mapping;
			}
		}

		public ItemID MappingID
		{
			get
			{
				return Mapping.ID;
			}
		}

		/// <summary>
		/// Reports only the mapping's own ID as deleted; the parent is not in this list.
		/// </summary>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			yield return Mapping.ID;
		}

		/// <summary>
		/// The parent, not the deleted mapping, is the starting point for the dirty items.
		/// </summary>
		public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
		{
			//Update the changestamp of the mapping's parent.
			return await ReturnItemAndParentsAsync( _parentMsgType, cancellation );
		}
		#endregion
	}
}
