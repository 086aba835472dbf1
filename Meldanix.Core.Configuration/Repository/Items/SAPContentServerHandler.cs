/*
 * Exports sapserver rows through the base class's generic row serializer, and applies add, delete
 * and update commands to single rows. Validate runs the base unique-name check for every command
 * this handler receives. ExecuteCommand then resolves the row number through the context allocator
 * and inserts, deletes or updates the row through the repository data access from the save
 * context.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Repository Item to allow serialization of SAP Content Server Configurations
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.All, RepositoryItemType.SAPContentServer, typeof(sapserver), "sapservernum", "aliasname")]
	[RepositoryCommand(RepositoryCommandType.AddSAPContentServer)]
	[RepositoryCommand(RepositoryCommandType.DeleteSAPContentServer)]
	[RepositoryCommand(RepositoryCommandType.UpdateSAPContentServer)]
	class SAPContentServerHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public SAPContentServerHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{ }

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			// The loop, item IDs and error handling that the other handlers write out by hand are
			// left to SerializeAllRows here.
			return SerializeAllRows<sapserver>(session, dataAccess, context);
		}

		/// <summary>
		/// <inheritdoc cref="RepositoryItemBase.Validate"/>
		/// </summary>
		/// <param name="commandItemType"></param>
		/// <param name="command"></param>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		/// <returns></returns>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			// The check does not depend on the command type, so it runs for deletes as well as
			// adds and updates. The first violation found is returned as the error.
			if (IsUniqueNameViolation<sapserver>(context, commandData, out var validationError))
			{
				return validationError;
			}

			return null;
		}

		/// <summary>
		/// <inheritdoc cref="RepositoryItemBase.ExecuteCommand"/>
		/// </summary>
		/// <param name="commandItemType"></param>
		/// <param name="command"></param>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		/// <param name="cancellation"></param>
		/// <param name="progress"></param>
		/// <returns></returns>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
		                                                     SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			// All three commands write through this one data access taken from the save context.
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();

			// The row is deserialized from the command data, and the null check lets ID allocation
			// be skipped when no row is present.
			sapserver serverConfiguration = commandData.GetDataObject<sapserver>();
			if (serverConfiguration != null)
			{
				// The number is allocated before the switch. An add inserts the number the context
				// hands back, and update or delete target that same number.
				serverConfiguration.sapservernum = context.AllocateIDIfRequired(RepositoryItemType.SAPContentServer, 0, serverConfiguration.sapservernum);
			}

			// Command types other than these three change nothing and still return None.
			switch (command)
			{
				case RepositoryCommandType.AddSAPContentServer:
					dataAccess.Insert(serverConfiguration);
					break;
				case RepositoryCommandType.DeleteSAPContentServer:
					dataAccess.Delete(serverConfiguration);
					break;
				case RepositoryCommandType.UpdateSAPContentServer:
					dataAccess.Update(serverConfiguration);
					break;
			}

			// No result details are reported for any command.
			return ExecuteCommandResults.None;
		}
	}
}
