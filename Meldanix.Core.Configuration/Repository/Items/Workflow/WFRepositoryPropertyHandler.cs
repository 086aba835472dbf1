/*
 * Repository handler for workflow repository property rows. It serializes the whole table, checks
 * name uniqueness before add and update, requires workflow configuration permission, and runs the
 * add, update and delete commands as a single insert, update or delete. ExecuteCommand first maps
 * the row's ID through the save context, so a new row is stored under an allocated database ID.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Services;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.WorkflowRepositoryProperty, typeof(wfrepositoryproperty), "wfreppropnum", "wfreppropname")]
	[RepositoryCommand(RepositoryCommandType.AddRepositoryProperty)]
	[RepositoryCommand(RepositoryCommandType.UpdateRepositoryProperty)]
	[RepositoryCommand(RepositoryCommandType.DeleteRepositoryProperty)]
	internal class WFRepositoryPropertyHandler : WFRepositoryItemBase
	{
		public WFRepositoryPropertyHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			// Every row of the table is serialized, with no filtering by scope.
			return SerializeAllRows<wfrepositoryproperty>(session, dataAccess, context);
		}

		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			// Only add and update are checked for a duplicate name. Delete always passes with
			// null.
			if (command == RepositoryCommandType.AddRepositoryProperty || command == RepositoryCommandType.UpdateRepositoryProperty)
			{
				if (IsUniqueNameViolation<wfrepositoryproperty>(context, commandData, out var commandValidationError))
				{
					return commandValidationError;
				}
			}
			return null;
		}

		public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
		{
			// The permission result is returned. When throwException is set and the result is
			// false, it is raised as NotEnoughPermissionException instead.
			bool num = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
			if (!num && throwException)
			{
				throw new NotEnoughPermissionException();
			}
			return num;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults result = ExecuteCommandResults.None;
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			wfrepositoryproperty dataObject = commandData.GetDataObject<wfrepositoryproperty>();
			if (dataObject != null)
			{
				// The ID goes through AllocateIDIfRequired before the switch. That way Insert,
				// Update and Delete all act on the allocated database ID rather than the one the
				// client sent.
				dataObject.wfreppropnum = context.AllocateIDIfRequired(ItemType, 0L, dataObject.wfreppropnum);
			}
			switch (command)
			{
			case RepositoryCommandType.AddRepositoryProperty:
				dataAccess.Insert(dataObject);
				break;
			case RepositoryCommandType.UpdateRepositoryProperty:
				dataAccess.Update(dataObject);
				break;
			case RepositoryCommandType.DeleteRepositoryProperty:
				dataAccess.Delete(dataObject);
				break;
			}
			// This is always None, since these commands add no callbacks or change records to the
			// results.
			return result;
		}
	}
}
