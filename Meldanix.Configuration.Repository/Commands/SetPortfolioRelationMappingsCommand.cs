/*
 * Replaces the full set of mappings on one portfolio relation as a repository command. The
 * constructor snapshots the mappings, ExecuteAsync applies them to the relation, and
 * SerializeAsync writes the relation's data objects. AllowMultiple is false, and IsEqualTo matches
 * commands that target the same relation.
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
    using Meldanix.Configuration.Repository.Items.Helpers;

    /// <summary>
    /// Command to set the mapping of a workview portfolio relation.
    /// </summary>
    public class SetPortfolioRelationMappingsCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="SetPortfolioRelationMappingsCommand"/> command.
        /// </summary>
        public SetPortfolioRelationMappingsCommand(
            PortfolioRelation portFolioRelation, IEnumerable<PortfolioRelationMapping> mappingList)
            : base(RepositoryCommandType.SetPortfolioRelationMappings, CommandScope.None)
        {
            _portFolioRelation = portFolioRelation;
            // ToArray copies the sequence now, so later changes to the caller's collection do not
            // affect what ExecuteAsync applies; a null mappingList makes ToArray throw.
            _mappings = mappingList.ToArray();
        }

        /// <inheritdoc/>>
        public override bool AllowMultiple
        {
            get
            {
                // Paired with IsEqualTo below, which decides which commands of this type count as
                // the same.
                return false;
            }
        }

        /// <summary>
        /// <see cref="CommandBase.IsEqualTo(ICommand)" />
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            if (command is SetPortfolioRelationMappingsCommand myCommand)
            {
                // Equality depends only on the relation compared with ==; the mapping arrays are
                // ignored, so two commands with different mappings for the same relation are
                // equal.
                return myCommand._portFolioRelation == _portFolioRelation;
            }

            return false;
        }

        /// <summary>
        /// <see cref="ICommandInternal.GetDirtyItemsAsync(CancellationToken)" />
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_portFolioRelation, cancellation);
        }

        /// <inheritdoc/>>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the relation's ID is checked; the individual mapping entries are not looked up
            // in the removed list.
            if (removeIDList.Contains(_portFolioRelation.ID))
            {
                return true;
            }

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Passes the array captured at construction, along with the cancellation token.
            return _portFolioRelation.SetMappingsAsync(_mappings, cancellation);
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>.
        /// </summary>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The payload is built from the relation through AddDataObjectsAsync; the _mappings
            // array is not written to the command separately.
            await command.AddDataObjectsAsync(_portFolioRelation);
            return command;
        }

        /// <summary>
        /// The PortfolioRelation whose mappings are being set.
        /// </summary>
        private PortfolioRelation _portFolioRelation;

        /// <summary>
        /// The mappings of the relation.
        /// </summary>
        private PortfolioRelationMapping[] _mappings;
    }
}
