using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="Items.ItemGeneratorSet" /> from the <see cref="Repository" />
	/// </summary>
	public class DeleteItemGeneratorSetCommand : DeleteCommandBase<Items.ItemGeneratorSet>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="Items.ItemGeneratorSet" />
		/// </summary>
		/// <param name="generatorSet">The <see cref="Items.ItemGeneratorSet" /> to remove</param>
		public DeleteItemGeneratorSetCommand(ItemGeneratorSet generatorSet)
			: base(RepositoryCommandType.DeleteItemGeneratorSet, "GeneratorSetID", generatorSet)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="Items.ItemGeneratorSet" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="Items.ItemGeneratorSet" />.</param>
		/// <param name="generatorSet">The <see cref="Items.ItemGeneratorSet" /> to delete</param>
		/// <param name="cancellation">Cancellation token</param>
		protected override Task ExecuteOverrideAsync(Repository repository, ItemGeneratorSet generatorSet, CancellationToken cancellation)
		{
			// Removed through the repository with cancellation; the ID is serialized as
			// GeneratorSetID, with no data object added.
			return repository.RemoveRepositoryItemAsync(generatorSet, cancellation);
		}
		#endregion
	}
}
