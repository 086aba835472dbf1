/*
 * Serializes EIS gateway operations, together with their op items, into repository item data,
 * checks a serialization-type license, and applies detail add, edit and remove commands. Serialize
 * loads op items and serialization rules grouped by operation number before it walks the filtered
 * operations. ExecuteCommand first resolves the operation's ID and stamps its modification time,
 * then branches on the command. Add writes the operation before its op items, and Add and Remove
 * ask the client to refresh the operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
	/// <summary>
	/// Eis serialization rules/operations handler
	/// </summary>
	[RepositoryCommand(RepositoryCommandType.DetailAdd)]
	[RepositoryCommand(RepositoryCommandType.DetailEdit)]
	[RepositoryCommand(RepositoryCommandType.DetailRemove)]
	internal class EISSerializationTypeOperationHandler : EISGWRepositoryItemBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EISSerializationTypeOperationHandler"/> class
		/// </summary>
		/// <param name="attrib">Repository item attribute</param>
		public EISSerializationTypeOperationHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Serializes the EIS
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="dataAccess">Data access</param>
		/// <param name="context">Serialization context</param>
		/// <returns>An object that contains a collection of RepositoryItemData</returns>
		public override RepositoryItemDataList Serialize(
			Session session,
			RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList toReturn =
				new RepositoryItemDataList(this.ItemType);
			// The where clause filters only the operations. The two grouped lookups below load
			// every row unfiltered, so each operation is matched against them by number.
			WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);
			// Loads op items keyed by operation number, so each operation's children are found
			// with one dictionary lookup rather than one query each.
			var eisgwOPItemDataInformation =
				dataAccess.LoadRelatedDataObjects<eisgwopitem>(
					eisgwopitem.Columns.EISGWOPERATIONNUM,
					(WhereClause)null,
					(OrderClause)null);
			var eisRuleDataInformation =
				dataAccess.LoadRelatedDataObjects<eisserializationrule>(
					eisgwopitem.Columns.EISGWOPERATIONNUM,
					(WhereClause)null,
					(OrderClause)null);
			foreach (eisgwoperation dbObject in dataAccess.LoadAll2<eisgwoperation>(whereClause))
			{
				try
				{
					// An operation is emitted only if a rule entry exists for its number. An
					// operation with op items but no rule is left out of the result entirely.
					if (eisRuleDataInformation.TryGetValue(dbObject.eisgwoperationnum,
						out var eisRuleData))
					{
						ServerRepositoryItemData returnedItemData =
							new ServerRepositoryItemData(dbObject.eisgwoperationnum);

						if (eisgwOPItemDataInformation.TryGetValue(
							dbObject.eisgwoperationnum,
							out var opItemData))
						{
							// The "OPITEMS" key is the same one ExecuteCommand reads op items back
							// from, so the two names must stay in step.
							returnedItemData.AddDataObjects(opItemData, "OPITEMS");
						}

						returnedItemData.AddDataObject(dbObject);
						toReturn.AddItem(returnedItemData);
					}
				}
				catch (Exception ex)
				{
					// The failing operation's number is logged before the exception is rethrown,
					// so one bad row stops the whole serialization.
					ConfigurationLog.Write(
						"An error occured while serializing " + this.ItemType + " with ID: " + dbObject.eisgwoperationnum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return toReturn;
		}
		public override bool ValidateLicensesAndPrivileges(
			Session session,
			RepositoryCommandType commandType,
			RepositoryCommandData commandData,
			bool throwException)
		{
			bool isLicensed =
				WorkflowServerUtils.IsSerializationTypeLicensed(session.DataSourceName);
			if (!isLicensed && throwException)
			{
				throw new Exception("Serialization type is not licensed.");
			}
			// isAllowed is always true, so the result depends only on the license check above.
			bool isAllowed = true;
			return isLicensed
				&& isAllowed;
		}

		/// <summary>
		/// Executes the EIS handler
		/// </summary>
		/// <param name="commandItemType">The <see cref="T:Meldanix.Common.Core.Repository.RepositoryItemType" /> to execute the command on.</param>
		/// <param name="command">The command to execute</param>
		/// <param name="context">Context with server info</param>
		/// <param name="commandData">The data for this command. SVR_TM_META is the typical key for the relavent <see cref="T:Meldanix.Common.Core.Repository.RepositoryItem" />.</param>
		/// <param name="cancellation">The token used to cancel the operation</param>
		/// <param name="progress">The interface to record progress of the command execution</param>
		/// <returns>Any action the client should take, which at a minimum is refreshing the specified item(s)</returns>
		public override ExecuteCommandResults ExecuteCommand(
			RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context,
			ServerRepositoryCommandData commandData,
			CancellationToken cancellation,
			IProgress<RepositoryProgressInfo> progress)
		{
			EISGWRepositoryDataAccess repositoryDataAccess =
				context.GetDataAccess<EISGWRepositoryDataAccess>();
			ExecuteCommandResults toReturn = ExecuteCommandResults.None;

			eisgwoperation operation = commandData.GetDataObject<eisgwoperation>();
			// The ID is resolved before anything is written or logged, so every later step,
			// including the op items' operation numbers, uses the resolved value.
			operation.eisgwoperationnum = context.AllocateIDIfRequired(
				RepositoryItemType.EISGWOPERATION,
				0L,
				operation.eisgwoperationnum);
			// Takes the timestamp from the database clock rather than the local one.
			operation.lastmodified = repositoryDataAccess.GetDatabaseDateTime();

			// opItems stays null when the command carries no "OPITEMS" objects. The Remove and Add
			// branches test for null instead of checking emptiness again.
			IEnumerable<eisgwopitem> opItems = null;
			if (commandData.GetDataObjects<eisgwopitem>("OPITEMS").Any())
			{
				opItems = commandData.GetDataObjects<eisgwopitem>("OPITEMS");
			}

			switch (command)
			{
				// Edit updates only the operation row. Op items sent with an edit are ignored, and
				// the result stays None, so no client refresh is requested.
				case RepositoryCommandType.DetailEdit:
					{
						repositoryDataAccess.Update<eisgwoperation>(operation);
						LogRepositoryItemChange(
							context,
							operation.eisgwoperationnum,
							ExecuteCommandResults.None,
							RepositoryItemChangeType.Modified);
						break;
					}
				case RepositoryCommandType.DetailRemove:
					{
						// Remove with no op items does nothing and returns None.
						if(opItems != null)
						{
							foreach(var opItem in opItems)
							{
								opItem.eisgwopitemnum = context.AllocateIDIfRequired(
								RepositoryItemType.EISGWOPITEM,
								0L,
								opItem.eisgwopitemnum);
								opItem.eisgwoperationnum = context.AllocateIDIfRequired(
								RepositoryItemType.EISGWOPERATION,
								0L,
								opItem.eisgwoperationnum);
								// The parent reference is resolved as an op item ID, so it points
								// at another op item rather than at an operation.
								opItem.eisgwparentopnum = context.AllocateIDIfRequired(
								RepositoryItemType.EISGWOPITEM,
								0L,
								opItem.eisgwparentopnum);
							}
							// The whole remapped set is handed over at once, keyed by the
							// operation's resolved number.
							repositoryDataAccess.UpdateOpItems(operation.eisgwoperationnum, opItems);
							toReturn = new ExecuteCommandResults();
							toReturn.RefreshClientItem(
								RepositoryItemType.EISGWOPERATION,
								operation.eisgwoperationnum);
						}
						break;
					}
				case RepositoryCommandType.DetailAdd:
					{
						// The operation is created before its op items, so the parent row exists
						// when the children are inserted.
						repositoryDataAccess.CreateGISGWDatabaseObject<eisgwoperation>(operation);
						LogRepositoryItemChange(
							context,
							operation.eisgwoperationnum,
							ExecuteCommandResults.None,
							RepositoryItemChangeType.Created);
						if(opItems != null)
						{
							foreach(var opItem in opItems)
							{
								opItem.eisgwopitemnum =context.AllocateIDIfRequired(
									RepositoryItemType.EISGWOPITEM,
									0L,
									opItem.eisgwopitemnum);
								opItem.eisgwoperationnum = context.AllocateIDIfRequired(
									RepositoryItemType.EISGWOPERATION,
									0L,
									opItem.eisgwoperationnum);
								opItem.eisgwparentopnum = context.AllocateIDIfRequired(
									RepositoryItemType.EISGWOPITEM,
									0L,
									opItem.eisgwparentopnum);
								repositoryDataAccess.CreateGISGWDatabaseObject<eisgwopitem>(opItem);
							}
						}
						// A refresh is requested even when no op items were added.
						toReturn = new ExecuteCommandResults();
						toReturn.RefreshClientItem(
							RepositoryItemType.EISGWOPERATION,
							operation.eisgwoperationnum);
						break;
					}
			}
			return toReturn;
		}
	}
}
