/*
 * Exports statusevaluator rows and applies add, update and delete commands to them. Serialize
 * first reconciles scan processes for the session, then loads the rows selected by the context's
 * initial where clause. ExecuteCommand picks a private helper by command type. Each helper logs,
 * records a modification of the evaluator's owning custom status process (scanprocessxsqnum), and
 * then writes through the scan-process data access taken from the save context.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles serialization of Evaluators
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.AdvancedCapture, RepositoryItemType.Evaluator, typeof(statusevaluator), "evaluatornum")]
	class EvaluatorHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public EvaluatorHandler(RepositoryItemAttribute attrib)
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
			//syncronize any SQ processes to ensure we didn't miss any events
			ScanProcessManager.ReconcileProcesses(session);

			RepositoryItemDataList listItem = new RepositoryItemDataList(ItemType);

			// The context builds the filter, so it decides which evaluator rows are loaded.
			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (statusevaluator evaluator in dataAccess.LoadAll2<statusevaluator>(where))
			{
				try
				{
					// The item is keyed by evaluatornum, so that number is its identity in the
					// exported list.
					ServerRepositoryItemData item = new ServerRepositoryItemData(evaluator.evaluatornum);
					item.AddDataObject(evaluator);
					listItem.AddItem(item);
				}
				catch (Exception ex)
				{
					// The failing ID is logged and the exception rethrown, so one bad row aborts
					// the whole serialize instead of returning a partial list.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + evaluator.evaluatornum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return listItem;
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
			// No checks are made, so a null result reports no validation error for any command.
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
			ExecuteCommandResults results = new ExecuteCommandResults();

			ScanProcessRepositoryDataAccess data = context.GetDataAccess<ScanProcessRepositoryDataAccess>();
			// A null commandData skips the switch. Command types other than the three evaluator
			// commands also do nothing, and both cases return the empty results object.
			if (commandData != null)
			{
				switch (command)
				{
					case RepositoryCommandType.AddEvaluator:
						createStatusEvaluator(data, commandData, context);
						break;
					case RepositoryCommandType.UpdateEvaluator:
						updateStatusEvaluator(data, commandData, context);
						break;
					case RepositoryCommandType.DeleteEvaluator:
						deleteStatusEvaluator(data, commandData, context);
						break;
				}
			}
			// The results object is never filled, so every path returns it empty.
			return results;
		}


		private void createStatusEvaluator(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			statusevaluator evaluator = commandData.GetDataObject<statusevaluator>();

			// Every reference on the new row goes through the context allocator for its own item
			// type. The stored evaluator, source node, target node and custom process numbers are
			// therefore the values the context hands back, not the raw client values. They are
			// resolved first so the log, the change record and the insert all use the same
			// numbers.
			evaluator.evaluatornum = context.AllocateIDIfRequired(RepositoryItemType.Evaluator, 0, evaluator.evaluatornum);
			evaluator.sourcenodenum = context.AllocateIDIfRequired(RepositoryItemType.ScanProcessNode, 0, evaluator.sourcenodenum);
			evaluator.targetnodenum = context.AllocateIDIfRequired(RepositoryItemType.ScanProcessNode, 0, evaluator.targetnodenum);
			evaluator.scanprocessxsqnum = context.AllocateIDIfRequired(RepositoryItemType.CustomStatusProcess, 0, evaluator.scanprocessxsqnum);
			Log(context.Session, String.Format("Creating evaluator # '{0}'", evaluator.evaluatornum));
			// The change is recorded against the parent custom status process as a modification,
			// not against the evaluator itself.
			RecordChange(RepositoryItemChanged.FromCommand<scanprocessxsq>(RepositoryItemType.CustomStatusProcess, ChangeType.Modification, evaluator.scanprocessxsqnum, context));
			dataAccess.Insert(evaluator);
			
		}

		private void updateStatusEvaluator(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			// Unlike create, no IDs pass through the allocator. The row is updated with the
			// numbers it arrived with.
			statusevaluator evaluator = commandData.GetDataObject<statusevaluator>();
			Log(context.Session, String.Format("Updating evaluator # '{0}'", evaluator.evaluatornum));
			RecordChange(RepositoryItemChanged.FromCommand<scanprocessxsq>(RepositoryItemType.CustomStatusProcess, ChangeType.Modification, evaluator.scanprocessxsqnum, context));
			dataAccess.Update(evaluator);
			
		}

		private void deleteStatusEvaluator(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			// The row is reloaded from storage by the "ID" property, which defaults to 0 when
			// absent. If no row is found, nothing is logged, recorded or deleted.
			statusevaluator evaluator = dataAccess.GetEvaluatorByID(commandData.GetProperty("ID", 0L));
			if (evaluator != null)
			{
				Log(context.Session, String.Format("Deleting Evaluator # '{0}' for custom process # '{1}", evaluator.evaluatornum, evaluator.scanprocessxsqnum));
				// scanprocessxsqnum comes from the stored row here, not from the command data.
				RecordChange(RepositoryItemChanged.FromCommand<scanprocessxsq>(RepositoryItemType.CustomStatusProcess, ChangeType.Modification, evaluator.scanprocessxsqnum, context));
				dataAccess.Delete(evaluator);
			}
		}

	}
}
