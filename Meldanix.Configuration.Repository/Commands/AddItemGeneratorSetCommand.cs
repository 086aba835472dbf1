using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	/// <summary>
	/// Creates an empty generator set. Generators are attached later by
	/// AddGeneratorToGeneratorSetCommand.
	/// </summary>
	public class AddItemGeneratorSetCommand : CommandBase, ICommandInternal {
		private string _name;
		private string _description;

		private Items.ItemGeneratorSet _generatorSet;

		public AddItemGeneratorSetCommand(string name, string description)
			: base(RepositoryCommandType.AddGeneratorSet, CommandScope.None)
		{
			_name = name;
			_description = description;
		}

		/// <summary>
		///     Gets the generator set being added. Populated after the command executes.
		/// </summary>
		public Items.ItemGeneratorSet GeneratorSet => _generatorSet;

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// _generatorSet is null before execution.
			return ReturnItemAndParentsAsync(_generatorSet, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Dereferences _generatorSet, so this is only valid after execution.
			return removeIDList.Contains(_generatorSet.ID);
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The set is created with only a name and description. It has no generators yet.
			_generatorSet = await Items.ItemGeneratorSet.CreateAsync(repository, _name, _description, cancellation);
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			// Serializes the created set's data objects, so execution must already have happened.
			await command.AddDataObjectsAsync(_generatorSet);

			return command;
		}
	}
}
