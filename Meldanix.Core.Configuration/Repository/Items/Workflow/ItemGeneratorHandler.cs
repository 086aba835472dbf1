using Meldanix.Common.Core.ChangeControl;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.ServerMethods;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Configuration.ChangeTracking;
using System.Threading;
using System;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	/// <summary>
	/// Handler for item generators
	/// </summary>
	[RepositoryItem(default(RepositoryItemTypeGroup), RepositoryItemType.ItemGenerator, typeof(wfgenerator), "wfgeneratornum", "generatorname")]
	[RepositoryCommand(RepositoryCommandType.ItemAdd)]
	[RepositoryCommand(RepositoryCommandType.ItemRemove)]
	[RepositoryCommand(RepositoryCommandType.ItemEdit)]
	internal class ItemGeneratorHandler : WFRepositoryItemBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemGeneratorHandler"/> class
		/// </summary>
		/// <param name="attrib">Attribute defining handler characteristics</param>
		public ItemGeneratorHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Serializes all available item generators to repository items
		/// </summary>
		/// <param name="session">Authenticated session</param>
		/// <param name="dataAccess">Data source to serialize item generators from</param>
		/// <param name="context">Serialization context</param>
		/// <returns>An object that contains a collection of RepositoryItemData</returns>
		public override RepositoryItemDataList Serialize(
			Session session,
			RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList toReturn = new RepositoryItemDataList(this.ItemType);

			// Every related table is loaded once and keyed by generator number, so the loop below
			// only does lookups.
			Dictionary<long, List<wfgenerator>> items = dataAccess.LoadRelatedDataObjects<wfgenerator>(wfgenerator.Columns.WFGENERATORNUM);
			Dictionary<long, List<wfgeneratordoc>> generatorDocs = dataAccess.LoadRelatedDataObjects<wfgeneratordoc>(wfgenerator.Columns.WFGENERATORNUM);
			Dictionary<long, List<wfgendocxkeywordconfig>> generatorDocKeywords = dataAccess.LoadRelatedDataObjects<wfgendocxkeywordconfig>(wfgenerator.Columns.WFGENERATORNUM);
			Dictionary<long, List<wfgendocxfieldconfig>> generatorDocFields = dataAccess.LoadRelatedDataObjects<wfgendocxfieldconfig>(wfgenerator.Columns.WFGENERATORNUM);
			Dictionary<long, List<wfgeneratorwvobj>> workviewGenerators = dataAccess.LoadRelatedDataObjects<wfgeneratorwvobj>(wfgenerator.Columns.WFGENERATORNUM);
			Dictionary<long, List<wfgenxwvobjattribconfig>> workviewGeneratorFields = dataAccess.LoadRelatedDataObjects<wfgenxwvobjattribconfig>(wfgenerator.Columns.WFGENERATORNUM);

			WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

			foreach (var dbObject in dataAccess.LoadAll2<wfgenerator>(whereClause))
			{
				try
				{
					var returnedItemData = new ServerRepositoryItemData(dbObject.wfgeneratornum);
					returnedItemData.AddDataObject(dbObject);

					// Only the subtype rows matching the generator's type are attached; a
					// generator of any other type is exported with its base row alone.
					switch ((ItemGeneratorType)dbObject.generatortype)
					{
						case ItemGeneratorType.Document:
							if (generatorDocs.TryGetValue(dbObject.wfgeneratornum, out List<wfgeneratordoc> docs))
							{
								// Only the first document row is exported even if several share
								// the generator number.
								returnedItemData.AddDataObject(docs.First());
								if (generatorDocKeywords.TryGetValue(dbObject.wfgeneratornum, out List<wfgendocxkeywordconfig> keywords))
								{
									returnedItemData.AddDataObjects(keywords);
								}
								if (generatorDocFields.TryGetValue(dbObject.wfgeneratornum, out List<wfgendocxfieldconfig> fields))
								{
									returnedItemData.AddDataObjects(fields);
								}
							}
							break;
						case ItemGeneratorType.WorkViewObject:
							if (workviewGenerators.TryGetValue(dbObject.wfgeneratornum, out List<wfgeneratorwvobj> wvGenerators))
							{
								// As with documents, only the first WorkView object row is
								// attached.
								returnedItemData.AddDataObject(wvGenerators.First());
								if (workviewGeneratorFields.TryGetValue(dbObject.wfgeneratornum, out List<wfgenxwvobjattribconfig> fields))
								{
									returnedItemData.AddDataObjects(fields);
								}
							}
							break;
					}

					toReturn.AddItem(returnedItemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write(
						"An error occured while serializing " + this.ItemType + " with ID: " + Convert.ToInt64(dbObject.wfgeneratornum));
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Called by the client and the item server handler to check for any validation errors. This method is called for ADD, EDIT and REORDER commands.
		/// </summary>
		/// <param name="commandItemType">The type of the repository item. This will be equal to <see cref="P:Meldanix.Configuration.Repository.SaveCommand.CommandItemType" /></param>
		/// <param name="command">The command being validated. This will be equal to <see cref="P:Meldanix.Configuration.Repository.SaveCommand.Action" /></param>
		/// <param name="context">The save context.</param>
		/// <param name="commandData">The repository command data.</param>
		/// <returns>An instance of <see cref="T:Meldanix.Configuration.Repository.CommandValidationError" /> containing a description of any validation errors encountered; otherwise, <see langword="null" />.</returns>
		public override CommandValidationError Validate(
			RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context,
			RepositoryCommandData commandData)
		{
			// Unlike the content composer profile handler, edits are name-checked here too, so
			// renaming onto an existing name is rejected.
			if (command == RepositoryCommandType.ItemAdd || command == RepositoryCommandType.ItemEdit)
			{
				if (this.IsUniqueNameViolation<wfgenerator>(context, commandData, out CommandValidationError validationError))
				{
					return validationError;
				}
			}

			return null;
		}

		public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
		{
			// Permission is granted when the session may use at least one repository type; there
			// is no licence check for item generators.
			bool isAllowed = ServerMethodsImpl.AtLeastOneRepositoryTypeAllowed(session);
			if(!isAllowed && throwException)
			{
				throw new NotEnoughPermissionException();
			}
			return isAllowed;
		}

		/// <summary>
		/// Executes the handler
		/// </summary>
		/// <param name="commandItemType">The <see cref="RepositoryItemType"/> to execute the command on.</param>
		/// <param name="command">The command to execute</param>
		/// <param name="context">Context with server info</param>
		/// <param name="commandData">The data for this command. SVR_TM_META is the typical key for the relevant <see cref="RepositoryItem"/>.</param>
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
			var dataAccess = context.GetDataAccess<ItemGeneratorDataAccess>();

			var commandDataObject = commandData.GetDataObject<wfgenerator>();
			bool switchTypes = false;
			if (commandDataObject != null)
			{
				// make sure we have the correct ID
				commandDataObject.wfgeneratornum = context.AllocateIDIfRequired(RepositoryItemType.ItemGenerator, 0, commandDataObject.wfgeneratornum);
				// The life cycle and state references are remapped alongside the generator ID so
				// they match IDs allocated for those items.
				commandDataObject.lcnum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, commandDataObject.lcnum);
				commandDataObject.statenum = context.AllocateIDIfRequired(RepositoryItemType.State, 0, commandDataObject.statenum);

				// Check to see if the generator is switching types
				long? currentType = dataAccess.GetGeneratorTypeFromID(commandDataObject.wfgeneratornum);
				if (currentType.HasValue && commandDataObject.generatortype != currentType.Value)
				{
					switchTypes = true;
					// Subtype rows of the old type are deleted before the switch, so the helper
					// methods must add, not update, the new type's rows.
					dataAccess.DeleteSpecificGenerators(commandDataObject.wfgeneratornum);
				}
			}

			switch (command)
			{
				case RepositoryCommandType.ItemAdd:
				case RepositoryCommandType.ItemEdit:
					// Add and edit assume commandDataObject is present; this cast reads its
					// generatortype. Types other than Document and WorkViewObject store nothing.
					switch ((ItemGeneratorType)commandDataObject.generatortype)
					{
						case ItemGeneratorType.Document:
							AddOrUpdateItemGenerator_Document(commandDataObject, command, context, commandData, switchTypes);
							break;
						case ItemGeneratorType.WorkViewObject:
							AddOrUpdateItemGenerator_Workview(commandDataObject, command, context, commandData, switchTypes);
							break;
					}
					break;
				case RepositoryCommandType.ItemRemove:
					// Remove takes the ID from the "GeneratorID" property, not from the generator
					// object, defaulting to 0 when absent.
					long generatorID = context.AllocateIDIfRequired(RepositoryItemType.ItemGenerator, 0, commandData.GetProperty("GeneratorID", 0L));
					// A generator with any linked batch cannot be removed; the error is written to
					// the log and the command is aborted before any change is recorded.
					if (dataAccess.BatchExistsForGenerator(generatorID))
					{
						ErrorViewerWriter.Write(0, string.Format(
							"Unable to delete item generator '{0}' because there is currently a linked item generator batch",
							generatorID),
							LogLevel.Error);
						throw new System.InvalidOperationException("One or more item generators have associated item generator batches and cannot be deleted");
					}

					// do a pre-delete for changerecorder
					this.RecordChange(RepositoryItemChanged.FromCommand<wfgenerator>(
						RepositoryItemType.ItemGenerator,
						ChangeType.Remove,
						generatorID,
						context));

					dataAccess.DeleteItemGenerator(generatorID);
					break;
			}

			return ExecuteCommandResults.None;
		}

		/// <summary>
		/// Helper method to handle adding or updating a document generator
		/// </summary>
		/// <param name="dbObject">The database object corresponding to the generator</param>
		/// <param name="command">The command type</param>
		/// <param name="context">The save context</param>
		/// <param name="commandData">The command data containing the item data for this generator</param>
		private void AddOrUpdateItemGenerator_Document(wfgenerator dbObject, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, bool switchingTypes)
		{
			ItemGeneratorDataAccess dataAccess = context.GetDataAccess<ItemGeneratorDataAccess>();

			// The document row is expected in the command; its generator number, and each keyword
			// and field row's, is overwritten with the mapped ID so every row points at the same
			// generator.
			wfgeneratordoc genDoc = commandData.GetDataObject<wfgeneratordoc>();
			genDoc.wfgeneratornum = dbObject.wfgeneratornum;

			var genDocKWs = commandData.GetDataObjects<wfgendocxkeywordconfig>();
			genDocKWs.Action(o => o.wfgeneratornum = dbObject.wfgeneratornum);
			var genDocFields = commandData.GetDataObjects<wfgendocxfieldconfig>();
			genDocFields.Action(o => o.wfgeneratornum = dbObject.wfgeneratornum);

			if (command == RepositoryCommandType.ItemAdd)
			{
				// The base generator row is added before the document rows that reference it.
				dataAccess.AddGenerator(dbObject);

				dataAccess.AddDocumentGenerator(genDoc, genDocKWs, genDocFields);
			}
			else
			{
				dataAccess.UpdateGenerator(dbObject);

				// If we're switching types, we already removed the old type, so we need to ADD rather than UPDATE
				if (switchingTypes)
				{
					dataAccess.AddDocumentGenerator(genDoc, genDocKWs, genDocFields);
				}
				else
				{
					dataAccess.UpdateDocumentGenerator(genDoc, genDocKWs, genDocFields);
				}
			}
		}

		/// <summary>
		/// Helper method to handle adding or updating a workview generator
		/// </summary>
		/// <param name="dbObject">The database object corresponding to the generator</param>
		/// <param name="command">The command type</param>
		/// <param name="context">The save context</param>
		/// <param name="commandData">The command data containing the item data for this generator</param>
		private void AddOrUpdateItemGenerator_Workview(wfgenerator dbObject, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, bool switchingTypes)
		{
			ItemGeneratorDataAccess dataAccess = context.GetDataAccess<ItemGeneratorDataAccess>();

			// The WorkView row is expected in the command; its references to application, document
			// type and attribute are remapped like other repository IDs.
			wfgeneratorwvobj generator = commandData.GetDataObject<wfgeneratorwvobj>();
			generator.wfgeneratornum = dbObject.wfgeneratornum;

			// The list is materialised once so the two passes below change the same objects that
			// are later saved.
			var attrConfigs = commandData.GetDataObjects<wfgenxwvobjattribconfig>().ToList();
			attrConfigs.Action(o => o.wfgeneratornum = dbObject.wfgeneratornum);
			attrConfigs.Action(o => o.attributeid = context.AllocateIDIfRequired(RepositoryItemType.KeywordRecordType, 0, o.attributeid));

			generator.rmapplicationid = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, generator.rmapplicationid);
			generator.classid = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0, generator.classid);

			if (command == RepositoryCommandType.ItemAdd)
			{
				// The base generator row is added before the WorkView rows that reference it.
				dataAccess.AddGenerator(dbObject);

				dataAccess.AddWorkviewGenerator(generator, attrConfigs);
			}
			else
			{
				dataAccess.UpdateGenerator(dbObject);

				// If we're switching types, we already removed the old type, so we need to ADD rather than UPDATE
				if (switchingTypes)
				{
					dataAccess.AddWorkviewGenerator(generator, attrConfigs);
				}
				else
				{
					dataAccess.UpdateWorkViewGenerator(generator, attrConfigs);
				}
			}
		}
	}
}
