/*
 * Removes one relation from a portfolio type as a repository command. ExecuteAsync performs the
 * removal on the portfolio type, GetDirtyItemsAsync reports the type and its parents as changed,
 * and SerializeAsync sends only the two item IDs.
 */
namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Removes the Relation from Portfolio Type Command
    /// </summary>
    public class RemoveRelationFromPortfolioTypeCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// The Portfolio Type.
        /// </summary>
        private PortfolioType _portfolioType;

        /// <summary>
        /// The Portfolio Relation.
        /// </summary>
        private PortfolioRelation _portfolioRelation;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveRelationFromPortfolioTypeCommand"/> class.
        /// </summary>
        /// <param name="portfolioType">The portfolio Type.</param>
        /// <param name="portfolioRelation">The portfolio Relation.</param>
        public RemoveRelationFromPortfolioTypeCommand(PortfolioType portfolioType, PortfolioRelation portfolioRelation)
            : base(RepositoryCommandType.RemoveRelationFromPortfolioType, CommandScope.None)
        {
            _portfolioType = portfolioType;
            _portfolioRelation = portfolioRelation;
        }

        /// <summary>
        /// <see cref="ICommandInternal.GetDirtyItemsAsync(CancellationToken)"/>
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the portfolio type side is reported dirty; the relation itself is not returned
            // here.
            return ReturnItemAndParentsAsync(_portfolioType, cancellation);
        }

        /// <inheritdoc/>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returns true when the removed IDs include either the portfolio type or the relation;
            // for example, deleting only the relation still yields true, and with neither present
            // the result is false.
            if (removeIDList.Contains(_portfolioType.ID))
            {
                return true;
            }

            if (removeIDList.Contains(_portfolioRelation.ID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through ICommandInternal and
        /// not on the class itself.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Cancellation is forwarded to RemoveRelationAsync, while the repository and context
            // arguments are not used.
            return _portfolioType.RemoveRelationAsync(_portfolioRelation, cancellation);
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The command data holds only the portfolio type and relation IDs under these property
            // names, not the items' data objects.
            command.SetProperty("PortfolioTypeID", Utility.GetItemIDAsPropertyValue(_portfolioType.ID));
            command.SetProperty("RelationID", Utility.GetItemIDAsPropertyValue(_portfolioRelation.ID));
            return Task.FromResult(command);
        }
    }
}
