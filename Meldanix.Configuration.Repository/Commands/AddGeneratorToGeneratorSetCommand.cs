/*
 * Attaches an existing item generator to an existing generator set by calling
 * AttachItemGeneratorAsync on the set. Only the set and its parents are reported dirty. Deleting
 * either the set or the generator drops the command. Serialization sends just the two IDs rather
 * than item data, because both items exist before the command is constructed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddGeneratorToGeneratorSetCommand : CommandBase, ICommandInternal {
		private Items.ItemGeneratorSet _generatorSet;
		private Items.ItemGenerator _generator;

		public AddGeneratorToGeneratorSetCommand(Items.ItemGeneratorSet itemGeneratorSet,
			Items.ItemGenerator itemGenerator)
			: base(RepositoryCommandType.AddGeneratorToGeneratorSet, CommandScope.None)
		{
			_generatorSet = itemGeneratorSet;
			_generator = itemGenerator;
		}

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_generatorSet, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Either ID appearing in the list makes the command obsolete, because execution and
			// serialization both dereference both items.
			return removeIDList.Contains(_generatorSet.ID) || removeIDList.Contains(_generator.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _generatorSet.AttachItemGeneratorAsync(_generator);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			// Each ItemID is converted to its property-value form under the keys GeneratorSetID
			// and GeneratorID.
			command.SetProperty("GeneratorSetID", Utility.GetItemIDAsPropertyValue(_generatorSet.ID));
			command.SetProperty("GeneratorID", Utility.GetItemIDAsPropertyValue(_generator.ID));

			// Nothing here awaits, so the finished command is wrapped in an already completed
			// task.
			return Task.FromResult(command);
		}
	}
}
