/*
 * Builds a GeneratorInfo describing a new item generator. On execution it hands that info to
 * ItemGenerator.CreateAsync and keeps the result in _generator. One constructor fills
 * document-oriented settings (document type, form, content, keywords, fields); the other fills
 * application, class and attribute settings instead. _generator is assigned only by ExecuteAsync.
 * Generator, GetDirtyItemsAsync, RemoveDeletedItems and SerializeAsync therefore depend on
 * execution having happened first. Before that, RemoveDeletedItems and SerializeAsync would
 * dereference a null generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddItemGeneratorCommand : CommandBase, ICommandInternal {
		private Items.ItemGenerator _generator;
		/// <summary>
		/// Set once by whichever constructor runs and read only by execution.
		/// </summary>
		private Items.ItemGenerator.GeneratorInfo info;

    public AddItemGeneratorCommand(
			string generatorName,
			string description,
			ItemGeneratorType generatorType,
			ItemID lifeCycleID,
			ItemID stateID,
			long documentCount,
			DateTime entryToQueueDate,
			DateTime entryToQueueDate2,
			GeneratorWorkflowEntryDateType entryDateType,
			bool executeSystemWork,
			GeneratorWorkflowLifeCycleLocation addLifeCycles,
			ItemID documentTypeID,
			ItemID unityFormID,
			GeneratorContentType contentType,
			string documentContents,
			long documentHandle,
			bool isUnityForm,
			List<Items.DocumentItemGenerator.KeywordConfiguration> keywordList,
			List<Items.DocumentItemGenerator.FieldConfiguration> fieldList)
			: base(RepositoryCommandType.AddGenerator, CommandScope.None) {
      // Only positive counts are accepted. A count of 0 or -1 throws ArgumentException, with the
      // value in the message and documentCount as the parameter name; 1 and above pass.
      if(documentCount <= 0) {
				throw new ArgumentException(string.Format("Invalid document count [{0}] provided", documentCount), nameof(documentCount));
			}
      // This initializer leaves ApplicationID, ClassID and AttributeConfigList unset, because
      // those belong to the other constructor's kind of generator.
      info = new Items.ItemGenerator.GeneratorInfo() {
				Name = generatorName,
        Description = description,
        Type = generatorType,
        LifeCycleID = lifeCycleID,
        StateID = stateID,
        DocumentCount = documentCount,
        EntryToQueueDate = entryToQueueDate,
        EntryToQueueDate2 = entryToQueueDate2,
        EntryDateType = entryDateType,
        ExecuteSystemWork = executeSystemWork,
        AddLifeCycles = addLifeCycles,
        DocumentTypeID = documentTypeID,
        UnityFormID = unityFormID,
        ContentType = contentType,
        DocumentContents = documentContents,
				DocumentHandle = documentHandle,
				IsUnityForm = isUnityForm,
        FieldConfigList = fieldList,
				KeywordConfigList = keywordList
      };
    }

    /// <summary>
    /// Unlike the document-based constructor, this one does not validate documentCount, so any
    /// value, including zero, goes into the info unchanged.
    /// </summary>
    public AddItemGeneratorCommand(
			string generatorName,
			string description,
			ItemGeneratorType generatorType,
			ItemID lifeCycleID,
			ItemID stateID,
			long documentCount,
			DateTime entryToQueueDate,
			DateTime entryToQueueDate2,
			GeneratorWorkflowEntryDateType entryDateType,
			bool executeSystemWork,
			GeneratorWorkflowLifeCycleLocation addLifeCycles,
      ItemID applicationID,
      ItemID classID,
      List<Items.WVItemGenerator.AttributeConfiguration> attributeList)
      : base(RepositoryCommandType.AddGenerator, CommandScope.None)
    {
      // Document type, form, content, handle, keyword and field settings are left unset here.
      info = new Items.ItemGenerator.GeneratorInfo() {
        Name = generatorName,
        Description = description,
        Type = generatorType,
        LifeCycleID = lifeCycleID,
        StateID = stateID,
        DocumentCount = documentCount,
        EntryToQueueDate = entryToQueueDate,
        EntryToQueueDate2 = entryToQueueDate2,
        EntryDateType = entryDateType,
        ExecuteSystemWork = executeSystemWork,
        AddLifeCycles = addLifeCycles,
        ApplicationID = applicationID,
        ClassID = classID,
        AttributeConfigList = attributeList
      };
    }


    /// <summary>
    ///     Gets the item generator being added. Populated after the command executes.
    /// </summary>
    public Items.ItemGenerator Generator => _generator;

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation) {
			return ReturnItemAndParentsAsync(_generator, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList) {
			return removeIDList.Contains(_generator.ID);
		}

    /// <summary>
    /// This assignment is what later populates Generator and makes the dirty-item, removal and
    /// serialization members usable.
    /// </summary>
    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation) {
      _generator = await Items.ItemGenerator.CreateAsync(repository, info, cancellation);
    }

    public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation) {
			var command = new ClientRepositoryCommandData(CommandType);

			// Sends the generator's data objects, so the serialized command carries the full
			// created item rather than only its ID.
			await command.AddDataObjectsAsync(_generator);

			return command;
		}
	}
}
