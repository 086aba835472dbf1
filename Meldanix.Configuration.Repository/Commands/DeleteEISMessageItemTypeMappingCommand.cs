using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     A repository command that deletes an EIS message item type mapping.
    /// </summary>
    public class DeleteEISMessageItemTypeMappingCommand : DeleteCommandBase<EISMessageItemTypeMapping>
    {
        private EISMessageItemTypeMapping _mapping;
        private EISMessageItemType _parentMsgItemType;

        /// <summary>
        ///     Deletes an EIS message item type mapping.
        /// </summary>
        /// <param name="mapping">
        ///     The EIS message item type mapping to delete.
        /// </param>
        public DeleteEISMessageItemTypeMappingCommand(EISMessageItemTypeMapping mapping)
            : base(RepositoryCommandType.DeleteEIMsgCommandMapping, string.Empty, mapping)
        {
            _mapping = mapping;
            // The parent is read here, before execution, so the dirty items can still name it
            // after the mapping has been deleted and detached.
            _parentMsgItemType = mapping.EISMessageItemType;
        }

        /// <summary>
        ///     The EIS message item type mapping to delete.
        /// </summary>
        public EISMessageItemTypeMapping Mapping
        {
            get { return _mapping; }
        }

        /// <summary>
        ///     Returns the item ID of the EIS message item type mapping to delete.
        /// </summary>
        public ItemID MappingID
        {
            get { return _mapping.ID; }
        }

        /// <inheritdoc/>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the mapping's own ID is reported as deleted; the parent stays and is marked
            // dirty instead.
            yield return _mapping.ID;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Reports the parent message item type and its ancestors as changed, since removing a
            // mapping alters the parent's contents.
            return ReturnItemAndParentsAsync(_parentMsgItemType, cancellation);
        }

        /// <inheritdoc/>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMessageItemTypeMapping mapping, CancellationToken cancellation)
        {
            // The repository argument is unused; the static delete works from the mapping alone.
            return EISMessageItemTypeMapping.DeleteAsync(mapping);
        }


        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemTypeMapping mapping, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(mapping);
        }
    }
}
