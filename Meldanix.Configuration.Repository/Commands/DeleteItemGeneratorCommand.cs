using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="Items.ItemGenerator" /> from the <see cref="Repository" />
	/// </summary>
	public class DeleteItemGeneratorCommand : DeleteCommandBase<Items.ItemGenerator>, ICommandInternal
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="Items.ItemGenerator" />
		/// </summary>
		/// <param name="generator">The <see cref="Items.ItemGenerator" /> to remove</param>
		public DeleteItemGeneratorCommand(ItemGenerator generator)
			: base(RepositoryCommandType.DeleteItemGenerator, "GeneratorID", generator)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="Items.ItemGenerator" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="Items.ItemGenerator" />.</param>
		/// <param name="generator">The <see cref="Items.ItemGenerator" /> to delete</param>
		/// <param name="cancellation">Cancellation token</param>
		protected override Task ExecuteOverrideAsync(Repository repository, ItemGenerator generator, CancellationToken cancellation)
		{
			// Removed through the repository with the token, unlike the item-specific DeleteAsync
			// calls; the ID is serialized as GeneratorID.
			return repository.RemoveRepositoryItemAsync(generator, cancellation);
		}
		#endregion
	}
}
