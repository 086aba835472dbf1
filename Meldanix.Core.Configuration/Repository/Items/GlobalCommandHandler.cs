using System;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles the global commands that aren't specific to one repository item type.
	/// </summary>
	[RepositoryCommand(RepositoryCommandType.UpdateItemDocumentation)]
	internal class GlobalCommandHandler : RepositoryItemBase
	{
		/// <summary>
		/// Built without an attribute because it belongs to no single item type.
		/// </summary>
		public GlobalCommandHandler() : base(null)
		{ }

		/// <summary>
		/// Any other command is ignored and still reports None.
		/// </summary>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			// If the command being executed is a Global command, execute a handler specific for the command.
			if (command == RepositoryCommandType.UpdateItemDocumentation)
			{
				UpdateItemDocumentation(context, commandData);
			}

			return ExecuteCommandResults.None;
		}

		/// <summary>
		/// Updates the documentation for the item specified by the Documentation property of commandData.
		/// </summary>
		private void UpdateItemDocumentation(SaveContext context, RepositoryCommandData commandData)
		{
			// A command without a documentation element is a no-op.
			Element documentationElement = commandData.GetElement(PropertyKeys.Documentation);
			if (documentationElement == null)
			{
				return;
			}

			RepositoryItemDocumentation documentation = new RepositoryItemDocumentation(documentationElement);
			// The documented item may be new in this same save, so its ID is resolved through the
			// same allocator that handed out IDs to inserted items.
			long documentedItemID = context.AllocateIDIfRequired(documentation.ID.Type, 0, documentation.ID.DatabaseID);

			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			// Written inside the save's transaction so it commits or rolls back with the rest of
			// the save.
			dataAccess.SetDocumentationForItem(context.TransactionScope, documentedItemID, documentation);
		}
	}
}
