/*
 * Links an existing portfolio relation to an existing portfolio type by calling AddRelationAsync
 * on the type, so only the type and its parents are reported dirty. Deleting either item drops the
 * command. The serialized form carries only the two IDs, under PortfolioTypeID and RelationID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddRelationToPortfolioTypeCommand : CommandBase, ICommandInternal {
		private Items.PortfolioType _portfolioType;
		private Items.PortfolioRelation _portfolioRelation;

		public AddRelationToPortfolioTypeCommand(Items.PortfolioType portfolioType,
			Items.PortfolioRelation portfolioRelation)
			: base(RepositoryCommandType.AddRelationToPortfolioType, CommandScope.None)
		{
			_portfolioType = portfolioType;
			_portfolioRelation = portfolioRelation;
		}

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_portfolioType, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Either ID appearing in the list removes the command, since both items are
			// dereferenced during execution and serialization.
			return (removeIDList.Contains(_portfolioType.ID) || removeIDList.Contains(_portfolioRelation.ID));
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _portfolioType.AddRelationAsync(_portfolioRelation, cancellation);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			// Items are referenced by ID only; no data objects are added, unlike commands built on
			// AddCommandBase with serialization enabled.
			command.SetProperty("PortfolioTypeID", Utility.GetItemIDAsPropertyValue(_portfolioType.ID));
			command.SetProperty("RelationID", Utility.GetItemIDAsPropertyValue(_portfolioRelation.ID));

			return Task.FromResult(command);
		}
	}
}
