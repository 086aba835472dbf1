/*
 * A generic delete command for items that belong to one workflow life cycle. The life cycle ID is
 * read from the item at construction and kept in a field. That field feeds LifeCycleID, the
 * dirty-item set and the skip rules in RemoveDeletedItems. Subclasses supply the actual deletion
 * in ExecuteOverrideAsync and any extra serialized data in SerializeOverrideAsync; both do nothing
 * by default. Serialization writes the item's ID under the given property name, then calls the
 * override.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>Deletes a repository item that is within the scope of a single WF Lifecycle</summary>
    /// <typeparam name="T">Repository item type</typeparam>
    public class DeleteCommandLifeCycleScopeBase<T> : CommandBase, ICommandInternal
        where T : RepositoryItem, ILifeCycleScope
    {
        /// <summary>
        /// When null or whitespace, SerializeAsync writes no ID property.
        /// </summary>
        private string _serializedIdPropertyName = null;
        private T _repositoryItem = null;
        private ItemID _lifeCycleID = null;
        /// <summary>
        /// Loaded from _lifeCycleID on the first GetDirtyItemsAsync call and reused after that.
        /// </summary>
        private WFLifeCycle _lifeCycle = null;

        /// <summary>
        /// This overload also passes a repository item type to the base; otherwise it matches the
        /// other constructor.
        /// </summary>
        public DeleteCommandLifeCycleScopeBase(RepositoryItemType commandRepositoryItemType, RepositoryCommandType commandType,
            string serializedIdPropertyName, T repositoryItem)
            : base(commandRepositoryItemType, commandType, CommandScope.LifeCycle)
        {
            _serializedIdPropertyName = serializedIdPropertyName;
            _repositoryItem = repositoryItem;
            // Null when the item has no life cycle; the life cycle is then neither added to the
            // dirty items nor checked for deletion.
            _lifeCycleID = repositoryItem.LifeCycle?.ID;
        }

        public DeleteCommandLifeCycleScopeBase(RepositoryCommandType commandType, string serializedIdPropertyName, T repositoryItem)
           : base(commandType, CommandScope.LifeCycle)
        {
            _serializedIdPropertyName = serializedIdPropertyName;
            _repositoryItem = repositoryItem;
            _lifeCycleID = repositoryItem.LifeCycle?.ID;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // A HashSet, so an item that is both the life cycle and one of the item's parents is
            // kept once, by the items' equality.
            HashSet<RepositoryItem> list = new HashSet<RepositoryItem>();

            if (_lifeCycleID != null)
            {
                if (_lifeCycle == null)
                {
                    _lifeCycle = WFLifeCycle.FromID(_repositoryItem.Repository, _lifeCycleID);
                }
                if (_lifeCycleID != null)
                {
                    list.Add(_lifeCycle);
                }
            }
            // Adds the item and its parents after the life cycle.
            list.AddRange(await ReturnItemAndParentsAsync(_repositoryItem, cancellation));
            return list;
        }

        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the item's own ID is reported as deleted.
            yield return _repositoryItem.ID;
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // If the Lifecycle is deleted, content doesn't need to be given the delete command since the content will be cascade-deleted on DB with the LC entity.
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }

            // If the object is not yet in the DB and it is in the list of objects to be deleted then there is no need to give the command to delete it
            if (removeIDList.Contains(_repositoryItem.ID) && !_repositoryItem.ID.IsSaved)
            {
                return true;
            }

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Passes the stored item to the virtual override, which does nothing unless a subclass
            // replaces it.
            return ExecuteOverrideAsync(repository, context, _repositoryItem, cancellation);
        }

        protected virtual Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, T repositoryItem,
            CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            if (!string.IsNullOrWhiteSpace(_serializedIdPropertyName))
            {
                // The ID is formatted by Utility.GetItemIDAsPropertyValue.
                command.SetProperty(_serializedIdPropertyName, Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));
            }

            // The override runs after the ID property is set, so a subclass adds to a command that
            // already holds it.
            await SerializeOverrideAsync(command, _repositoryItem, cancellation).ConfigureAwait(false);
            return command;
        }

        protected virtual Task SerializeOverrideAsync(RepositoryCommandData command, T repositoryItem, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }
    }
}
